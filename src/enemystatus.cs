/*
 * Shows the name, level and health of the enemy under the mouse, colouring the name by how its
 * level compares with the player's. EnemyDifficultyColor holds five shared colours built from
 * three intensity levels, and UEnemyStatus reads the hovered enemy from EntityManager on each
 * update and fades its own alpha in or out.
 */
using UnityEngine;


[System.Serializable]
public class EnemyDifficultyColor
{
	/// <summary>
	/// Declared above the colours because static initializers run in text order; placed below them,
	/// the colours would read these as 0.
	/// </summary>
	[System.NonSerialized]
	private static float h = 1.0f;
	[System.NonSerialized]
	private static float m = 0.7f;
	[System.NonSerialized]
	private static float l = 0.3f;
	
	[System.NonSerialized]
	public static Color veryEasy = new Color (m, m + l, m);
	[System.NonSerialized]
	public static Color easy = new Color (l, h, l);
	[System.NonSerialized]
	public static Color normal = new Color (l * 2, l * 2, h);
	[System.NonSerialized]
	public static Color hard = new Color (h, l, m);
	[System.NonSerialized]
	public static Color impossible = new Color (h, l, l);
}

[System.Serializable]
public class UEnemyStatus : UGUIObject
{
	public USprite health;
	public ULabel title;
	private Player player;
	private EntityManager entityManager;
	
	private GameObject enemyGO;
	private bool enemyHover = false;
	
	public override void initialize() {
		base.initialize();
		
		entityManager = EntityManager.getManager();
	}
	
	public override void update (Vector3 tPosition, Vector3 tScale)
	{
		base.update(tPosition, tScale);
		
		
		// The player is looked up once, on the first update.
		if (player == null) 
			player = PlayerController.getPlayer().GetComponent<PlayerController>().components;
		
		
		GameObject hoverEnemy = entityManager.getHoverEnemy();
		
		
		
		
		if (hoverEnemy) 
		{
			enemyHover = true;
			enemyGO = hoverEnemy;
			Character b = enemyGO.GetComponent<EntityMain>().GetCharacter();
			health.sprite.percentage = b.GetFinalStats().main.health * 100f / b.GetFinalStats().main.healthMax;
			
			
			// At player level 20, an enemy of 30 or more is impossible, 25 to 29 hard, 20 to 24
			// normal, 15 to 19 easy and under 15 very easy.
			if (b.level - 10 >= player.level) title.color = EnemyDifficultyColor.impossible;
			else if (b.level - 5 >= player.level) title.color = EnemyDifficultyColor.hard;
			else if (b.level >= player.level) title.color = EnemyDifficultyColor.normal;
			else if (b.level + 5 >= player.level) title.color = EnemyDifficultyColor.easy;
			else title.color = EnemyDifficultyColor.veryEasy;
			
			
			title.setText(TextManager.Get().Text(enemyGO.GetComponent<EntityMain>().GetEnemyName()) +"   ("+b.level+")");
		}
		else enemyHover = false;
		
		
		// Alpha moves 15% of the way to 1 on each update while a living enemy is hovered, for
		// example 0, then 0.15, then 0.2775; otherwise it loses 7% of itself and so never quite
		// reaches 0.
		if (enemyHover && health.sprite.percentage > 0) color.a += (1.0f - color.a) * 0.15f;
		else color.a -= color.a * 0.07f;
		
	}
	
	public override void render(Color parentColor) {
		
		// enemyGO is kept after the hover ends, so the fade-out still draws.
		if (color.a > 0 && enemyGO) 
		{
			base.render(parentColor);
		}
		
	}
}
