/// <summary>
/// Numbers sound ids in the order they are declared, starting from None = 0, so GenericWeaponHit is
/// 4 and GoblinIdle is 26. The blank lines between groups change no values, but inserting or
/// removing any member renumbers every member after it.
/// </summary>
[System.Serializable]
public enum SoundLibrary
{
	None,
	GenericWeaponSwing1,
	GenericWeaponSwing2,
	GenericWeaponSwing3,
	GenericWeaponHit,
	AcidMagic1,
	AcidMagic2,
	FireMagic1,
	FireMagic2,
	IceMagic1,
	IceMagic2,
	LightningMagic1,
	LightningMagic2,
	
	/// <summary>
	/// The shot sounds follow the magic pairs, so Arrow is 13, ShootBasic 14 and ShootShotgun 15.
	/// </summary>
	Arrow,
	ShootBasic,
	ShootShotgun,
	
	Levelup1,
	Levelup2,
	
	QuestAccepted,
	
	ArmorDrop,
	WeaponDrop,
	JewelDrop,
	PotionDrop,
	
	HealthPotionGulp,
	ManaPotionGulp,
	
	GenericMonsterFalling,
	
	/// <summary>
	/// Each creature group runs Idle, Attack1, Attack2, Death as four consecutive values, so a
	/// group's Death is its Idle plus 3. For example, GoblinDeath is 29.
	/// </summary>
	GoblinIdle,
	GoblinAttack1,
	GoblinAttack2,
	GoblinDeath,
	
	GhoulIdle,
	GhoulAttack1,
	GhoulAttack2,
	GhoulDeath,
	
	BansheeIdle,
	BansheeAttack1,
	BansheeAttack2,
	BansheeDeath,
	
	TrollIdle,
	TrollAttack1,
	TrollAttack2,
	TrollDeath,
	
	Demonidle,
	DemonAttack1,
	DemonAttack2,
	DemonDeath,
	
	Dragonidle,
	DragonAttack1,
	DragonAttack2,
	DragonDeath,
	
	OrcIdle,
	OrcAttack1,
	OrcAttack2,
	OrcDeath,
	
	GlamazonIdle,
	GlamazonAttack1,
	GlamazonAttack2,
	GlamazonDeath,
	
	GolemIdle,
	GolemAttack1,
	GolemAttack2,
	GolemDeath,
	
	/// <summary>
	/// The Knight, Thug and Sorcerer powers form three blocks of twelve members each.
	/// </summary>
	PowerKnightBashing,
	PowerKnightThunderbolt,
	PowerKnightWhirlwind,
	PowerKnightCrispyCreep,
	PowerKnightAnimalStyle,
	PowerKnightIntensiveCare,
	PowerKnightEarthquake,
	PowerKnightAcidStrike,
	PowerKnightWeaponThrow,
	PowerKnightBattleCry,
	PowerKnightBreakage,
	PowerKnightCircleOfDeath,
	
	PowerThugZester,
	PowerThugTheClam,
	PowerThugShlomo,
	PowerThugSnappers,
	PowerThugShieldsUp,
	PowerThugTazeler,
	PowerThugEnraged,
	PowerThugMBF,
	PowerThugHealthShot,
	PowerThugMiniNuke,
	PowerThugBouncingBomb,
	PowerThugBulletHell,
	
	PowerSorcererMalachiPunch,
	PowerSorcererKilaueaKillAwayA,
	PowerSorcererElectricBoogerloo,
	PowerSorcererPottyBreakus,
	PowerSorcererCornSlowLio,
	PowerSorcererHealArious,
	PowerSorcererHaleysVomit,
	PowerSorcererZuckaLot,
	PowerSorcererFranklinsFury,
	PowerSorcererFastAndFurious,
	PowerSorcererFujitaBonita,
	PowerSorcererBlastAll,
	
	PowerBossProjectilThrow,
	PowerBossProjectilImpact,
	
	BarrelBreak,
	ChestOpen,
	PickupGold,
	PickupGeneric,
	PortalOpen,
	TeleportAppear,
	TeleportDisappear,
	/// <summary>
	/// The Null-named members still take values, which keeps every later member at its current
	/// number.
	/// </summary>
	Null01,
	Null02,
	Null03,
	
	ButtonClick,
	SheetMove,

	Null04,
	Null05,
	Null06,
	Ending,
	Null07,
	Null08,
	Null10,
	Null11,
	Null12,
	Null13,
	Null14,
	Null15,
	
	/// <summary>
	/// The bard entries split into a welcome, three WelcomeBack variants and six Greeting variants.
	/// The store keeper and lord groups after them hold five, four and five greetings.
	/// </summary>
	CharactersApparition,
	BardWelcome,
	BardTralala,
	BardWelcomeBack01,
	BardWelcomeBack02,
	BardWelcomeBack03,
	BardGreeting01,
	BardGreeting02,
	BardGreeting03,
	BardGreeting04,
	BardGreeting05,
	BardGreeting06,
	
	ArmorStoreKeeperGreeting01,
	ArmorStoreKeeperGreeting02,
	ArmorStoreKeeperGreeting03,
	ArmorStoreKeeperGreeting04,
	ArmorStoreKeeperGreeting05,
	
	LordGraytailGreeting01,
	LordGraytailGreeting02,
	LordGraytailGreeting03,
	LordGraytailGreeting04,
	
	MagicStoreKeeperGreetingGreeting01,
	MagicStoreKeeperGreetingGreeting02,
	MagicStoreKeeperGreetingGreeting03,
	MagicStoreKeeperGreetingGreeting04,
	MagicStoreKeeperGreetingGreeting05,
	
	/// <summary>
	/// Quest dialogue names skip some numbers after Q and D, but the enum values themselves stay
	/// consecutive.
	/// </summary>
	Q3D2_BD,
	Q3D3_SB,
	Q3D4_BD,
	Q3D5_WZ,
	Q3D6_BD,
	Q3D7_WZ,
	Q3D8_BD,
	Q3D9_WZ,
	Q3D10_BD,
	Q3D11_SB,
	Q3D13_BD,
	Q3D14_SB,
	Q3D15_WZ,
	Q3D16_SB,
	Q3D17_BD,
	Q3D19_BD,
	Q3D20_SB,
	Q3D23_BD,
	Q3D25_BD,
	
	Q5D1_SB,
	Q5D3_SB,
	Q5D5_SB,
	Q5D8_SB,
	Q5D10_SB,
	Q5D14_BARD,
	
	Q7D1_WZ,
	Q7D2_SB,
	Q7D3_BD,
	Q7D4_SB,
	
	Q8D1_WZ,
	Q8D2_SB,
	Q8D3_WZ,
	Q8D6_WZ,
	Q8D7_SB,
	Q8D10_BARD,
	
	Q9D1_BD,
	Q10D1_SB,
	
	Q11D2_SB,
	Q11D4_BARD,
	
	Q12D1_SB,
	Q12D2_WZ,
	Q12D3_SB,
	Q12D4_SB,
	
	Q13D1_AN,
	Q13D2_SB,
	Q13D3_AN,
	Q13D5_WZ,
	Q13D6_BD,
	
	Q14D1_BD,
	Q14D2_SB,
	Q14D3_AN,
	Q14D11_BARD,
	
	Q15D1_AN,
	Q15D2_MX,
	Q15D3_AN,
	
	Q16D1_AN,
	Q16D2_MX,
	Q16D3_AN,
	Q16D4_MX,
	Q16D5_AN,
	
	Q17D1_AN,
	Q17D4_AN,
	
	Q18D1_BD,
	Q18D2_WZ,
	Q18D3_SB,
	Q18D4_BD,
	Q18D5_WZ,
	Q18D6_SB,
	Q18D7_BD,
	Q18D8_BARD,
	
	/// <summary>
	/// Each speaker's greetings count up from 01. SirBuck has four greetings and every other
	/// speaker here has three.
	/// </summary>
	Charles_Greeting01,
	Charles_Greeting02,
	Charles_Greeting03,

	Constable_Greeting01,
	Constable_Greeting02,
	Constable_Greeting03,

	Gretchen_Greeting01,
	Gretchen_Greeting02,
	Gretchen_Greeting03,
	
	Liam_Greeting01,
	Liam_Greeting02,
	Liam_Greeting03,
	
	Natalie_Greeting01,
	Natalie_Greeting02,
	Natalie_Greeting03,
	
	PortalGuy_Greeting01,
	PortalGuy_Greeting02,
	PortalGuy_Greeting03,
	
	SirBuck_Greeting01,
	SirBuck_Greeting02,
	SirBuck_Greeting03,
	SirBuck_Greeting04,
	
	SirGuy_Greeting01,
	SirGuy_Greeting02,
	SirGuy_Greeting03,

	/// <summary>
	/// This second run of creature groups keeps the Idle, Attack1, Attack2, Death pattern, and the
	/// enum ends at WerewolfDeath.
	/// </summary>
	ByclopIdle,
	ByclopAttack1,
	ByclopAttack2,
	ByclopDeath,
	
	HabaneroIdle,
	HabaneroAttack1,
	HabaneroAttack2,
	HabaneroDeath,
	
	MarauderIdle,
	MarauderAttack1,
	MarauderAttack2,
	MarauderDeath,
	
	SerpentIdle,
	SerpentAttack1,
	SerpentAttack2,
	SerpentDeath,
	
	SkeletonIdle,
	SkeletonAttack1,
	SkeletonAttack2,
	SkeletonDeath,
	
	SkunkbearIdle,
	SkunkbearAttack1,
	SkunkbearAttack2,
	SkunkbearDeath,
	
	WerewolfIdle,
	WerewolfAttack1,
	WerewolfAttack2,
	WerewolfDeath
}
