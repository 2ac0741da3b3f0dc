/*
 * Static helpers shared across the game: raycasts against cDefine.ins.sceneLayer for floor
 * snapping and obstacle checks, random picks of indices and hero prefabs, the kill-point scale and
 * a random dance motion.
 */
using UnityEngine;

public class cHelper 
{
	/// <summary>
	/// Floor rays reach only this far; a position with no floor within 10 units comes back
	/// unchanged.
	/// </summary>
	static float ToFloorHeightLimit = 10f;
	
	public static Vector3 PosDownToFloor(Vector3 pos)
	{
		Ray ray = new Ray(pos, Vector3.down);
		RaycastHit hit;
		
		if(Physics.Raycast(ray, out hit,ToFloorHeightLimit,(int)cDefine.ins.sceneLayer))
			pos = hit.point;
		return pos;
	}
	
	/// <summary>
	/// Casts upward instead, landing on the first surface above, for a position that starts below
	/// the floor.
	/// </summary>
	public static Vector3 PosUpToFloor(Vector3 pos)
	{
		Ray ray = new Ray(pos,Vector3.up);
		RaycastHit hit;
		
		if(Physics.Raycast(ray,out hit,ToFloorHeightLimit,(int)cDefine.ins.sceneLayer))
			pos = hit.point;
		return pos;
	}
	
	public static bool RayCheck(Vector3 pos, Vector3 dir, float dis)
	{
		Ray ray = new Ray(pos,dir);
		
		return Physics.Raycast(ray,dis,(int)cDefine.ins.sceneLayer);
	}
	
	public static void SnapToFloor(GameObject go)
	{
		go.transform.position = PosDownToFloor(go.transform.position);
	}
	
	public static int KillPoint(int star)
	{
		// Ten to the power of star: star 1 gives 10 and star 3 gives 1000.
		return (int)Mathf.Pow(10f, star);
	}
	
	                                             
	/// <summary>
	/// Returns n different values from 0..max-1 in random order; n must not exceed max. Each slot
	/// in turn swaps with a random slot, and the first n slots are copied out.
	/// </summary>
	public static int[] MathPickOut(int max, int n)
	{
		int[] temp = new int[max]; 
		int[] ret = new int[n]; 
		
		for (int i=0; i<max; i++) 
			temp[i] = i; 
		
		for (int i=0; i<max; i++) 
		{ 
			int t = temp[i]; 
			int j = Random.Range(0,max); 
			temp[i] = temp[j]; 
			temp[j] = t; 
		}
		
		for (int i=0; i<n; i++)
			ret[i] = temp[i]; 
		
		return ret; 
	}
	
	public static GameObject PickHeroByStar(int star)
	{
		// Random.Range with ints excludes the upper bound, so any index into the star's list can
		// come up.
		int index = Random.Range(0,ElfTown.ins.herosByStar[star].Count);
		HeroAttr attr = ElfTown.ins.herosByStar[star][index];
		return attr.gameObject;
	}
	
	public static GameObject PickHeroByRace(SkillAttr.Type race)
	{
		int index = Random.Range(0,ElfTown.ins.herosByRace[(int)race].Count);
		HeroAttr attr = ElfTown.ins.herosByRace[(int)race][index];
		return attr.gameObject;
	}

	public static void RandomDance(Animator animator)
	{
		// The integer range excludes 23, so Motion becomes one of 17 to 22.
		animator.SetInteger("Motion",Random.Range(17,23));
	}
}
