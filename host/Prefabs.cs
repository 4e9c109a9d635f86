// The prefabs the level loads: characters, level objects, block art and backgrounds. A script sits on the
// root, its trigger on a tagged child (the trigger scripts call transform.parent.GetComponent).
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>
		/// Block art that needs only a square trigger tagged Block; the red and blue toggle blocks
		/// are registered separately below.
		/// </summary>
		static readonly string[] s_blockArt = {
			"KW_tierra1_1", "KW_tierra1_2", "KW_tierra1_3", "KW_tierra2_1", "KW_tierra3_1", "KW_tierra4_1", "KW_tierra5_1",
			"KW_tierra7_2", "KW_tierra8_2",
		};

		static void RegisterLevelPrefabs()
		{
			// QualityPrefab registers one builder under the path and its _MED and _HI variants, so
			// all three build the same object.
			QualityPrefab("Characters/Kermix", () =>
			{
				Kermix kermix = Actor<Kermix, KermixTrigger>("Kermix", "Kermix", "kermix");
				// Kermix gets the balloon child and jump and door sounds on top of the move and
				// death sounds that Actor gives.
				BalloonOn(kermix, "KermixBalloon");
				kermix.m_soundJump = Clip("kermix_jump", 0.4f);
				kermix.m_soundDoor = Clip("kermix_door", 0.8f);
				return kermix.gameObject;
			});
			// BalloonOn returns the character's own object, so the rock's builder can return its
			// result directly.
			QualityPrefab("Objects/Rock", () => BalloonOn(Actor<Rock, RockTrigger>("Rock", "Rock", "rock"), "RockBalloon"));
			// The villain's trigger is tagged Villager, not by its prefab name.
			QualityPrefab("Characters/Villano", () => Actor<Villano, VillanoTrigger>("Villano", "Villager", "villano").gameObject);
			// the crawler turns in its cell: turned, its box still fits the cell, or on a rock it would touch the block it turns at
			QualityPrefab("Characters/Pegajoso", () => Actor<Pegajoso, PegajosoTrigger>("Pegajoso", "Sticky", "pegajoso", 0.25f).gameObject);
			// Both doves share one builder and differ only in m_isHorizontal; their triggers are
			// untagged.
			QualityPrefab("Characters/Paloma_Vertical", () => Dove("Paloma_Vertical", false));
			QualityPrefab("Characters/Paloma_Horizontal", () => Dove("Paloma_Horizontal", true));

			QualityPrefab("Objects/Door", () =>
			{
				Door door = Obj("Door").AddComponent<Door>();
				door.m_myAnimator = Model(door.gameObject);
				Sensor<DoorTrigger>(door.gameObject, "Untagged");
				return door.gameObject;
			});
			// A time of 0 makes the plain coin with no Timer child; the others carry timers of 12,
			// 9 or 6.
			QualityPrefab("Objects/Coin", () => CoinPrefab("Coin", 0));
			QualityPrefab("Objects/Coin_Time_12seconds", () => CoinPrefab("Coin_Time_12seconds", 12));
			QualityPrefab("Objects/Coin_Time_9seconds", () => CoinPrefab("Coin_Time_9seconds", 9));
			QualityPrefab("Objects/Coin_Time_6seconds", () => CoinPrefab("Coin_Time_6seconds", 6));
			QualityPrefab("Objects/Balloon", () =>
			{
				GameObject balloon = Obj("Balloon");
				balloon.AddComponent<Baloon>();
				Sensor<BaloonTrigger>(balloon, "Untagged");
				return balloon;
			});
			// Registered under the plain path only, with no _MED or _HI variant, and so are
			// Canonball and Cloud below.
			Prefab("Objects/BalloonPop", () =>
			{
				GameObject pop = Obj("BalloonPop");
				pop.AddComponent<BalloonPop>();
				return pop;
			});

			Prefab("Objects/Canonball", () =>
			{
				Cannonball ball = Obj("Canonball").AddComponent<Cannonball>();
				ball.m_myAnimator = Model(ball.gameObject);
				// A 0.2 square, smaller than the default 0.3, kept in m_collider.
				ball.m_collider = Sensor<CannonballTrigger>(ball.gameObject, "Untagged", 0.2f);
				ball.m_soundHit = Clip("cannonball_hit", 0.5f);
				return ball.gameObject;
			});
			Prefab("Objects/Cloud", () =>
			{
				Cloud cloud = Obj("Cloud").AddComponent<Cloud>();
				cloud.m_myAnimator = Model(cloud.gameObject);
				// as wide as the cloud's platform (30 px), high enough to reach the feet of one standing on it
				cloud.m_collider = Sensor<CloudTrigger>(cloud.gameObject, "Untagged");
				cloud.m_collider.size = new Vector2(0.3f, 0.35f);
				// Raising the centre by 0.015 makes the 0.35-high box span from -0.16 to 0.19
				// around the cloud's origin.
				cloud.m_collider.center = new Vector2(0, 0.015f);
				return cloud.gameObject;
			});
			// Four bullet cannons, one per direction; cloud cannons exist only for right and left.
			QualityPrefab("Objects/Canon_Right", () => CannonPrefab("Canon_Right", Cannon.BulletType.Bullet, Cannon.ShootDirection.Right));
			QualityPrefab("Objects/Canon_Left", () => CannonPrefab("Canon_Left", Cannon.BulletType.Bullet, Cannon.ShootDirection.Left));
			QualityPrefab("Objects/Canon_Up", () => CannonPrefab("Canon_Up", Cannon.BulletType.Bullet, Cannon.ShootDirection.Up));
			QualityPrefab("Objects/Canon_Down", () => CannonPrefab("Canon_Down", Cannon.BulletType.Bullet, Cannon.ShootDirection.Down));
			QualityPrefab("Objects/Cloud_Canon_Right", () => CannonPrefab("Cloud_Canon_Right", Cannon.BulletType.Cloud, Cannon.ShootDirection.Right));
			QualityPrefab("Objects/Cloud_Canon_Left", () => CannonPrefab("Cloud_Canon_Left", Cannon.BulletType.Cloud, Cannon.ShootDirection.Left));

			QualityPrefab("Objects/Puntas", () =>
			{
				GameObject puntas = Obj("Puntas");
				puntas.AddComponent<Puntas>();
				// The spikes' trigger is tagged Block, like that of a plain block.
				Sensor<PuntasTrigger>(puntas, "Block");
				return puntas;
			});
			// Tierra and Pinchos act on the one standing on them: their triggers reach a little above the cell
			QualityPrefab("Objects/Tierra", () => TallBlock("Tierra", "StopBlock"));
			QualityPrefab("Objects/Pinchos", () => TallBlock("Pinchos", "TestBlock"));
			QualityPrefab("Objects/Turn", () =>
			{
				GameObject turn = Obj("Turn");
				turn.AddComponent<Turn>();
				// The turn marker keeps its collider on the root itself, with no tagged Trigger
				// child.
				turn.AddComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.3f);
				return turn;
			});

			foreach (string art in s_blockArt)
			{
				// The lambda captures the foreach variable, which C# makes fresh on each pass, so
				// each path builds its own art name.
				QualityPrefab("Blocks/" + art, () =>
				{
					GameObject block = Obj(art);
					Trigger(block, "Trigger", "Block");
					return block;
				});
			}
			QualityPrefab("Blocks/KW_tierra3rojo", () => ToggleBlockPrefab("KW_tierra3rojo", true));
			QualityPrefab("Blocks/KW_tierra3azul", () => ToggleBlockPrefab("KW_tierra3azul", false));

			// Nine worlds: KW_ingamefondo1 to 9 as level backgrounds and back_world1 to 9 under
			// GUI.
			for (int world = 1; world <= 9; world++)
			{
				string background = "KW_ingamefondo" + world;
				string tallyBackground = "back_world" + world;
				// background and tallyBackground are declared inside the loop body, so each lambda
				// keeps its own world's names and not the last world's.
				QualityPrefab("Backgrounds/" + background, () => Obj(background));
				QualityPrefab("GUI/" + tallyBackground, () => Obj(tallyBackground));
			}
		}

		// a character: its script on the root, an animated model and its trigger child
		static T Actor<T, TTrigger>(string name, string tag, string sound, float size = 0.3f) where T : Character where TTrigger : MonoBehaviour
		{
			// The root carries the character script; its child Model holds the animator, and its
			// child Trigger holds the tagged box and the trigger script.
			T actor = Obj(name).AddComponent<T>();
			actor.m_myAnimator = Model(actor.gameObject);
			// Sound names come from the prefix: "kermix" gives kermix_move and kermix_death, with
			// lengths 0.3 and 1.0.
			actor.m_soundMove = Clip(sound + "_move", 0.3f);
			actor.m_soundDeath = Clip(sound + "_death", 1.0f);
			Sensor<TTrigger>(actor.gameObject, tag, size);
			return actor;
		}

		// the balloon a character (Kermix, a rock) rides, hidden until picked up; a tap on it pops it
		static GameObject BalloonOn(Character character, string name)
		{
			// The balloon sits 0.35 above the character's origin.
			GameObject balloon = Obj(name, character.gameObject, 0, 0.35f);
			balloon.AddComponent<SpriteRenderer>();
			character.m_balloon = balloon;
			character.m_balloonAnimator = balloon.AddComponent<Animator>();
			character.m_soundPickBalloon = Clip("balloon_pick", 0.5f);
			character.m_soundPopBalloon = Clip("balloon_pop", 0.5f);
			balloon.SetActive(false);
			return character.gameObject;
		}

		static Animator Model(GameObject root)
		{
			GameObject model = Obj("Model", root);
			model.AddComponent<SpriteRenderer>();
			return model.AddComponent<Animator>();
		}

		static BoxCollider2D Sensor<T>(GameObject root, string tag, float size = 0.3f) where T : MonoBehaviour
		{
			// The child is named Trigger and gets the tag; the trigger script goes on that child
			// and not on the root.
			BoxCollider2D box = Trigger(root, "Trigger", tag, size);
			box.gameObject.AddComponent<T>();
			// The box is returned so callers can keep or resize it, as Cannonball and Cloud do.
			return box;
		}

		static GameObject Dove(string name, bool horizontal)
		{
			Paloma dove = Actor<Paloma, PalomaTrigger>(name, "Untagged", "paloma");
			dove.m_isHorizontal = horizontal;
			dove.m_soundEat = Clip("paloma_eat", 0.8f);
			return dove.gameObject;
		}

		static GameObject CoinPrefab(string name, float time)
		{
			Coin coin = Obj(name).AddComponent<Coin>();
			coin.m_time = time;
			coin.m_myAnimator = Model(coin.gameObject);
			// Only timed coins get a Timer child's animator, so m_timerAnimator stays unset on the
			// plain coin.
			if (time > 0)
				coin.m_timerAnimator = Add<Animator>(coin.gameObject, "Timer");
			coin.m_soundPick = Clip("coin_pick", 0.5f);
			// The coin's trigger child is tagged Coin and carries no script.
			Trigger(coin.gameObject, "Trigger", "Coin");
			return coin.gameObject;
		}

		static GameObject CannonPrefab(string name, Cannon.BulletType type, Cannon.ShootDirection direction)
		{
			Cannon cannon = Obj(name).AddComponent<Cannon>();
			cannon.m_bulletType = type;
			cannon.m_cannonDir = direction;
			cannon.m_myAnimator = Model(cannon.gameObject);
			// Bullet cannons use cannon_shoot and cloud cannons use cloud_cannon_shoot.
			cannon.m_soundShoot = Clip(type == Cannon.BulletType.Bullet ? "cannon_shoot" : "cloud_cannon_shoot", 0.6f);
			Trigger(cannon.gameObject, "Trigger", "Cannon");
			return cannon.gameObject;
		}

		static GameObject TallBlock(string name, string tag)
		{
			GameObject block = Obj(name);
			// 0.3 wide and 0.4 high, which is 0.1 taller than the default 0.3 square.
			Trigger(block, "Trigger", tag).size = new Vector2(0.3f, 0.4f);
			return block;
		}

		// red blocks start solid, blue ones open; the block's trigger goes with its solid skin
		static GameObject ToggleBlockPrefab(string name, bool solid)
		{
			ToggleBlock toggle = Obj(name).AddComponent<ToggleBlock>();
			toggle.m_activeSkin = Obj("ActiveSkin", toggle.gameObject);
			toggle.m_deactiveSkin = Obj("DeactiveSkin", toggle.gameObject);
			Trigger(toggle.m_activeSkin, "Trigger", "Block");
			toggle.m_activeSkin.SetActive(solid);
			toggle.m_deactiveSkin.SetActive(!solid);
			return toggle.gameObject;
		}
	}
}
