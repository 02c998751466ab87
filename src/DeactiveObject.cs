using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Targets for animation events. Both handlers deactivate this object's grandparent, so the depth
/// of the hierarchy matters.
/// </summary>
public class DeactiveObject : MonoBehaviour
{
    //Для PlayPanel -> Menu
	public void AnimFinishForPlay_to_menu()
	{
		//выключение после анимации
		Core.GetInstance().BackToMenuAfterFinishAnim();

        // Core's setup runs before the panel is switched off.
        HideAnimationFinish();
	}


    //Для MenuPanel -> Play
	public void AnimFinishForMenu_to_play()
	{
		//выключение после анимации
		Core.GetInstance().PlayAfterFinishAnim();

        HideAnimationFinish();
	}

    public void HideAnimationFinish()
    {
        this.transform.parent.parent.gameObject.SetActive (false);
    }

}
