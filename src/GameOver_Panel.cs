/*
 * Fires show and hide triggers on the assigned Animator, and deactivates this panel's GameObject
 * once told the hide animation finished.
 */
using UnityEngine;

public class GameOver_Panel : MonoBehaviour
{
    public Animator anim_top_panel;

    void Start()
    {
        
    }

   public void PanelShow( )
   {
       anim_top_panel.SetTrigger( "show" );
   }

   public void PanelHide( )
   {
       anim_top_panel.SetTrigger("hide");
   }

   public void HideAnimationFinish( )
   {
       gameObject.SetActive( false );
   }
}
