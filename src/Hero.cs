/*
 * Gives a hero lazy access to its HeroAttr and measures distances on the ground plane, ignoring
 * height.
 */
using UnityEngine;

public class Hero : MonoBehaviour {

	HeroAttr _attr;
	[HideInInspector]
	public HeroAttr attr{
		get{
			if(!_attr){
				_attr = gameObject.GetComponent<HeroAttr>();
			}
			return _attr;
		}
	}

	public float Distance(HeroAttr other){
		return Distance(other.transform.position);
	}
	public float Distance(Vector3 pos2){
		Vector3 pos1 = transform.position;
		pos1.y = 0;	pos2.y = 0;
		return Vector3.Distance(pos1,pos2);
	}
}
