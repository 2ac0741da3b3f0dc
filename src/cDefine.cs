/*
 * Holds scene-wide settings in a static instance set in Awake, groups the configured skills by
 * type in Start, and lets FillSkills draw each hero's skill list from those groups. FillSkills
 * needs Start to have run and a non-empty group for the hero's type. Its draws are random: a skill
 * is rejected for the wrong star or a used layer, and the kept skills are then ordered by
 * cooldown. The other fields are references that the rest of the program reads through ins.
 */
using UnityEngine;
using System.Collections.Generic;

public class cDefine : MonoBehaviour
{
	public static cDefine ins;
	public GameObject[] effects;
	public GameObject[] summons;

	public LayerMask sceneLayer;

	public GameObject tagObject;
	public bool skillTagEnabled;

	public UISlider uiHP;
	public UILabel uiHPLabel;

	public UILabel uiNameLabel;
	public UILabel uiGamePointLabel;

	public Transform uiRoot;

	public GameObject uiTweenTextEnglishPrefeb;
	public GameObject uiTweenTextChinesePrefeb;

	public GameObject[] lockInputs;

	public SkillAttr[] skills;

	public Vector4 worldSpace;

	public GameObject emptyGameObject;
	public GameObject skillTooltipPrefab;
	
	public int gameStarMax = 10;

	[HideInInspector]
	public List<SkillAttr>[] allSkill;

	void Awake()
	{
		ins = this;
	}

	// Use this for initialization
	void Start() 
	{
		// Eight slots, one per skill type value, so each type cast must stay below 8; a type with
		// no configured skill leaves its slot null.
		allSkill = new List<SkillAttr>[8];

		for(int i=0;i<skills.Length;i++)
		{
			skills[i].index = i;

			if(allSkill[(int)skills[i].type] == null)
			{
				allSkill[(int)skills[i].type] = new List<SkillAttr>();
			}

			allSkill[(int)skills[i].type].Add(skills[i]);
		}
	}

	// Update is called once per frame
	void Update() 
	{
		
	}

	public void FillSkills(HeroAttr attr)
	{
		// The list holds star+2 skills, capped at 5 for the player and 3 otherwise; for example, a
		// star-4 player gets min(6,5)=5, and a star-1 hero gets 3.
		int count = Mathf.Min(attr.star+2, attr.isPlayer ? 5 : 3);
		List<SkillAttr> all = new List<SkillAttr>();
		int timeout = 0;
		
		while(all.Count < count)
		{
			// Stops after about 10000 draws for the player or 1000 for others, so the list can end
			// up shorter than count when too few skills pass the filters.
			if(timeout++ > (attr.isPlayer ? 10000 : 1000))
				break;
			
			// Draws with replacement from the hero type's group, so the same skill can come up
			// again and be rejected by the layer check.
			SkillAttr s = allSkill[(int)attr.type][Random.Range(0,allSkill[(int)attr.type].Count)];
			
			//ITEM MODE for CPU
			bool itemMode = Random.Range(0f,1f) < (attr.isPlayer ? 0.8f : 0.3f);
			
			// With && binding tighter than ||, item mode (80% for the player, 30% otherwise)
			// accepts only skills of exactly the hero's star, while the other mode accepts any
			// star up to it.
			if (itemMode && s.star != attr.star || !itemMode && s.star > attr.star)
				continue;
			
			//LAYER SPAN ui COLLISION CHECK
			bool layerCheck = false;
			
			// Keeps at most one skill per layer, which also rules out picking the same skill
			// twice.
			foreach(SkillAttr u in all)
			{
				if(u.layer == s.layer)
				{
					layerCheck = true;
				}
			}
			
			if(layerCheck == false)
			{
				all.Add(s);
			}
		}
		
		attr.skills.Clear();
		
		// Selection sort: each pass moves the lowest-cooldown skill into attr.skills, so the list
		// ends up in ascending cd order, with ties keeping their draw order.
		while(all.Count > 0)
		{
			int minIndex = 0;
			
			for(int i=1;i<all.Count;i++)
			{
				if(all[i].cd < all[minIndex].cd)
				{
					minIndex = i;
				}
			}
			
			attr.skills.Add(all[minIndex]);
			all.Remove(all[minIndex]);
		}
		
		// A fresh cooldown array, one zeroed slot per chosen skill.
		attr.skillCDs = new float[attr.skills.Count];
	}
}
