using UnityEngine;

public class cH : Hero {

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Looked up every frame because the component is not cached.
		Animator animator = gameObject.GetComponent<Animator>();
	
		if(attr.isPlayer && Input.GetKeyDown(KeyCode.Space))
		{
			cHelper.RandomDance(animator);
		}
	}
}
