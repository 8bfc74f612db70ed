using UnityEngine;

public class DisableObjects : MonoBehaviour {


	public GameObject theObject; //The object that will be made unvisible
	private Renderer[] renders; // All of theObjects renderers
	
	void  Start (){
		//Get all the renderers.
		// Includes renderers on theObject itself and its children; inactive children are skipped.
		Component[] c = theObject.transform.GetComponentsInChildren(typeof(Renderer));			
		renders = new Renderer[c.Length];
		for (int i=0;i<c.Length; i++) {
			renders[i]=c[i] as Renderer;
		}
		if(renders==null){
			renders= new Renderer[0];
		}	
	}

	/// <summary>
	/// Parameterless trigger handlers fire for any collider, so overlapping colliders re-enable the
	/// renderers when the first one exits.
	/// </summary>
	void  OnTriggerEnter (){

		foreach (Renderer ren in renders)
			ren.enabled = false;

	}
	
	void  OnTriggerExit (){

		foreach(Renderer ren in renders)
			ren.enabled = true;

	}//OnTriggerExit

	
}//class
