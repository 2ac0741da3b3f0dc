/// <summary>
/// Passive skills numbered implicitly from None at zero; element skills come in triples, and
/// inserting any entry renumbers all later ones.
/// </summary>
public enum PassiveSkill {
	None,
	ATK20,
	ATK30,
	HP20,
	HP30,
	DEF30,
	DEF50,

	Fire,
	DefFire,
	FireWeak,

	Ice,
	DefIce,
	IceWeak,

	Electric,
	DefElectric,
	ElectricWeak,

	Light,
	DefLight,
	LightWeak,

	Dark,
	DefDark,
	DarkWeak,

	Magic,
	DefMagic,
	MagicWeak,

	Nature,
	DefNature,
	NatureWeak,
	
	LifeForce,
	DeadForce,
	NatureForce,
}
