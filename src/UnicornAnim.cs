using UnityEngine;

/// <summary>
/// The bonus unicorn. Core shows it at a random place over the board; a tap gives the rotation reward
/// and hides it again.
/// </summary>
public class UnicornAnim : MonoBehaviour {

    public Vector2 area_min = new Vector2(-2.0f, -1.5f);
    public Vector2 area_max = new Vector2(2.0f, 2.5f);

    public void RandomUnicorn() {
        transform.position = new Vector3(Random.Range(area_min.x, area_max.x), Random.Range(area_min.y, area_max.y), -1);
        gameObject.SetActive(true);
    }

    void OnMouseDown() {
        Core.GetInstance().AddUnicornRotation();
        gameObject.SetActive(false);
    }
}
