/*
 * On start, begins loading the scene at build index 1 asynchronously.
 */
using UnityEngine;

public class cLoad : MonoBehaviour 
{
	void Start() 
	{
		Application.LoadLevelAsync(1);
	}
}
