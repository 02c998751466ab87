/*
 * Spawns a score effect on each call. When the score has reached or passed the best score, it
 * spawns a second copy at a fixed point.
 */
using UnityEngine;
using UnityEngine.UI;

public class EffectsScore : MonoBehaviour {



		public static EffectsScore instance;
		public GameObject Effects;
		public Animator animator;




		void Awake ()
		{
			instance = this;
		}
		public void ScoreUpdate()
		{
			Instantiate(Effects);
		
			if (Core.GetInstance().best_score <= Core.GetInstance().score){
			Instantiate (Effects,new Vector3(1.59f,3.32f,0.0f), Effects.transform.rotation);}
		}


}
