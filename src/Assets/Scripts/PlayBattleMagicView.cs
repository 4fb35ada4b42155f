/*
 * Plays back a precomputed battle as animation. BattleMagicStart loads the first background and
 * lays the twelve card slots out in allPetCard, Play_Magic fetches the sound and effect bundles on
 * first use, and InitAllPetCard spawns the cards and starts a one-second InvokeRepeating of
 * Start_Coroutine. Each tick runs Play_Fight for the BattleInfo record at attackCount; it stores
 * that round's skill template and magic data in fields, starts the conjure, doom and damage
 * coroutines that read them, and then moves, damages or removes cards. For Adventure and
 * SectionTest battles, a record with nodeIsOver set pauses the ticking, and GoOnButtonClick swaps
 * in the next enemy group, up to three waves. When the records run out or one has isOver set,
 * PlayOver scatters any remaining chest and coin drops, clears the cards and hands control back
 * through SendMessage, while the speed and skip buttons, gated on VIP and character level, change
 * Time.timeScale or leave early.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Xml.XPath;
using UnityEngine;
using _BaseData;
using _BaseConfig;
/// <summary>
/// A MonoBehaviour on the battle screen root. The public fields are inspector references; the
/// private state is set up by BattleMagicStart and the asset download callbacks. Effects are
/// spawned as scene objects and parented under Globe.FightPanel or this object, and most get a
/// setTime component whose life comes from the magic data.
/// </summary>
public class PlayBattleMagicView : MonoBehaviour
{
	/// <summary>
	/// Index of the BattleInfo record being played. Play_Fight reads it for every lookup and
	/// increments it when a round ends without a wave change; GoOnButtonClick increments it after a
	/// wave change. Start_Coroutine ends the fight once it reaches allBattleInfo.Count, so records
	/// are expected to be keyed 0 to Count-1 without gaps.
	/// </summary>
	private int attackCount;
	/// <summary>
	/// Magic data of the current round, looked up in Play_Fight through the skill template's
	/// MagicID. The conjure, doom and damage coroutines read this field at each step rather than
	/// taking a copy, so their effect lists come from whichever round last wrote it.
	/// </summary>
	private _BaseConfig.MagicData magic_data;
	/// <summary>
	/// Skill template of the current round, keyed by the record's skill_ID. Play_Fight,
	/// StartConjureMagic and StartDoomMagic read its SkillId, UsageType, TargetParam and Icon1.
	/// </summary>
	private _BaseConfig.MwSkillTemplate skill_data;
	/// <summary>
	/// Each of these four fields holds only the last effect instance spawned of its kind, and the
	/// next spawn overwrites it. Only magicFly is read again later, by Update, which moves it
	/// toward the current target.
	/// </summary>
	private GameObject magicConjure;
	private GameObject magicDoom;
	private GameObject magicFly;
	private GameObject magicDamage;
	/// <summary>
	/// Set by StartDoomMagic when a linear effect is launched. Update moves magicFly only while
	/// this is true and magicFly still exists.
	/// </summary>
	private bool isFly;
	/// <summary>
	/// Current enemy wave, 1 to 3. BattleMagicStart sets it to 1, and GoOnButtonClick uses it to
	/// choose which enemy group and background come next.
	/// </summary>
	private int battleCount;
	public UILabel battleCountLabel;
	public AudioSource battleAudio;
	public AudioSource damageAudio;
	/// <summary>
	/// Play_Fight writes the current record's roundCount into this label each round.
	/// </summary>
	public UILabel goldLabel;
	public UILabel boxLabel;
	public UITexture backGroundTexture;
	/// <summary>
	/// Name of the current background, produced by Globe.StringEncryption from a scene id. It is
	/// the key in Globe.allBackGroundTexture, the download file name, and the selector for the
	/// ambient effects in LoadBackGround and BackGroundComplete, so it must be set before
	/// LoadBackGround is called.
	/// </summary>
	private string backGroundName;
	public UIButton addSpeedButton;
	public UIButton passFightButton;
	/// <summary>
	/// Template cloned for every chest and coin drop. Its clones are expected to have a UISprite on
	/// the root and a child named Sprite, and PlayOver finds them again by the clone name
	/// DropBg(Clone).
	/// </summary>
	public GameObject dropIntanceObj;
	/// <summary>
	/// Counts of coins and chests dropped while the fight ran, reset to zero in BattleMagicStart.
	/// PlayDieAwayMagic stops at 4 coins and at itemAndCount.Count chests, and after a won
	/// Adventure battle PlayOver spawns whatever is left, so the totals then reach those caps.
	/// </summary>
	private int dropGoldCount;
	private int dropBoxCount;
	/// <summary>
	/// Each team as a 2 by 3 grid of PetCard entries, with null where a slot is empty.
	/// BattleMagicStart and GoOnButtonClick replace these grids with the arrays held by MainPlayer
	/// and copy them into allPetCard.
	/// </summary>
	private PetCard[,] petCardLeft;
	private PetCard[,] petCardRight;
	/// <summary>
	/// Flat list of twelve slots that attack_Pos, defender_Pos and effect_pos in BattleInfo index
	/// into. Slots 0-2 are petCardLeft row 1, 3-5 petCardLeft row 0, 6-8 petCardRight row 0 and
	/// 9-11 petCardRight row 1. Entries may be null, and each PetCard's petCard GameObject is
	/// created later by PlayBornMagic.
	/// </summary>
	private List<PetCard> allPetCard;
	/// <summary>
	/// Round records keyed by their index. Play_Magic replaces this dictionary with
	/// MainPlayer.mainPlayer.allBattleInfo before any round plays.
	/// </summary>
	private Dictionary<int, BattleInfo> allBattleInfo;
	/// <summary>
	/// Anchor transforms looked up by name. A card is placed at dummy(standPos+1), so dummy1 to
	/// dummy12 hold the cards, while groupleft, groupright, magicleft1-5 and magicright1-5 are
	/// spawn points for area effects. The dictionary is filled once from _dummystemp, the inspector
	/// list, using each transform's name as key.
	/// </summary>
	public Dictionary<string, Transform> dummys;
	public List<Transform> _dummystemp;
	/// <summary>
	/// Ambient background effects spawned for the current background. LoadBackGround destroys and
	/// clears them before choosing new ones.
	/// </summary>
	private List<GameObject> sceneMagicObj;
	/// <summary>
	/// Clip names picked at random for attack and hit sounds. Awake fills both lists, and
	/// StartConjureMagic and StartDamageMagic use the names as keys into Globe.AllBattleAudio.
	/// </summary>
	private List<string> skillSoundName;
	private List<string> damageSoundName;
	/// <summary>
	/// Only creates the containers. The grids are replaced by MainPlayer arrays in
	/// BattleMagicStart, so their 2 by 3 size here matters only until then.
	/// </summary>
	public PlayBattleMagicView()
	{
		this.petCardLeft = new PetCard[2, 3];
		this.petCardRight = new PetCard[2, 3];
		this.allPetCard = new List<PetCard>();
		this.allBattleInfo = new Dictionary<int, BattleInfo>();
		this.dummys = new Dictionary<string, Transform>();
		this._dummystemp = new List<Transform>();
		this.sceneMagicObj = new List<GameObject>();
		this.skillSoundName = new List<string>();
		this.damageSoundName = new List<string>();
	}
	/// <summary>
	/// Puts the view under the UI camera at zero position, unit scale and no rotation, then builds
	/// the two sound name lists.
	/// </summary>
	private void Awake()
	{
		base.gameObject.transform.parent = Globe.UICamera.transform;
		base.gameObject.transform.localPosition = Vector3.zero;
		base.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
		base.gameObject.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
		// i runs from 1 to 5, so attack_0 is never a random choice. StartConjureMagic plays
		// attack_0 only for skill 27010101, and Complete loads attack_0 through attack_5.
		for (int i = 1; i < 6; i++)
		{
			this.skillSoundName.Add("attack_" + i.ToString());
		}
		// Gives damage_1, damage_2 and damage_3, the three hit keys that Complete loads.
		for (int j = 1; j < 4; j++)
		{
			this.damageSoundName.Add("damage_" + j.ToString());
		}
	}
	/// <summary>
	/// Hooks the two buttons through NGUI's UIEventListener, so both fields must be assigned in the
	/// inspector before Start runs.
	/// </summary>
	private void Start()
	{
		UIEventListener.Get(this.addSpeedButton.gameObject).onClick += this.AddSpeedButtonClick;
		UIEventListener.Get(this.passFightButton.gameObject).onClick += this.PassFightButtonClick;
	}
	/// <summary>
	/// Skips the rest of the battle. A player with VIP level 0 and character level below 30 only
	/// gets a tip through OpereteTips. For example, VIP 0 at level 29 is refused, while VIP 0 at
	/// level 30, or VIP 1 at any level, may skip.
	/// </summary>
	private void PassFightButtonClick(GameObject go)
	{
		if (MainPlayer.mainPlayer.vip_level == 0 && MainPlayer.mainPlayer.charLevle < 30)
		{
			// OpereteTips receives the message text plus a second entry of "0"; every tip in this
			// class uses this same two-entry shape.
			List<string> list = new List<string>();
			list.Add("战斗跳过功能，30级开放，或充值成为VIP5享受此特权");
			list.Add("0");
			Globe.MainPanel.SendMessage("OpereteTips", list);
		}
		else
		{
			// Leaving sends the same completion message that PlayOver sends at the natural end:
			// ShowFightComplete while guideStepCount is 1, and AccountOpenController otherwise.
			if (MainPlayer.mainPlayer.guideStepCount == 1)
			{
				Globe.MainPanel.SendMessage("ShowFightComplete");
			}
			else
			{
				Globe.gameCore.SendMessage("AccountOpenController");
			}
			// DestroyImmediate removes the view in this frame, which also stops its running
			// coroutines and repeating invokes, so no further round plays. Globe.FightPanel is
			// then cleared so nothing else keeps the destroyed panel.
			UnityEngine.Object.DestroyImmediate(base.gameObject);
			Globe.FightPanel = null;
		}
	}
	/// <summary>
	/// Steps the battle speed 1, 2, 3 and back to 1, storing it in PlayerPrefs under speed. Two
	/// gates refuse the step with a tip: VIP 0 below level 20 cannot change speed at all, and the
	/// step from 2 to 3 needs VIP 5 or level 30. For example, VIP 2 at level 25 can go from 1 to 2
	/// but is refused at 2, while VIP 5 at level 1 cycles freely.
	/// </summary>
	private void AddSpeedButtonClick(GameObject go)
	{
		if (MainPlayer.mainPlayer.vip_level == 0 && MainPlayer.mainPlayer.charLevle < 20)
		{
			List<string> list = new List<string>();
			list.Add("2倍战斗加速，20级开放，或充值成为VIP享受此特权");
			list.Add("0");
			Globe.MainPanel.SendMessage("OpereteTips", list);
			return;
		}
		// The stored speed is read before the change, so this check applies only to the step from
		// 2 to 3; the step from 3 back to 1 passes it.
		if (PlayerPrefs.GetInt("speed", 1) == 2 && MainPlayer.mainPlayer.vip_level < 5 && MainPlayer.mainPlayer.charLevle < 30)
		{
			List<string> list = new List<string>();
			list.Add("3倍战斗加速，30级开放，或充值成为VIP5享受此特权");
			list.Add("0");
			Globe.MainPanel.SendMessage("OpereteTips", list);
			return;
		}
		if (PlayerPrefs.GetInt("speed", 1) < 3)
		{
			PlayerPrefs.SetInt("speed", PlayerPrefs.GetInt("speed", 1) + 1);
		}
		else
		{
			PlayerPrefs.SetInt("speed", 1);
		}
		// timeScale takes the integer speed directly. Because WaitForSeconds, Invoke timing and
		// Time.deltaTime are all scaled, every delay, tick, tween and projectile in the battle
		// then runs 2 or 3 times faster as well.
		UnityEngine.Time.timeScale = PlayerPrefs.GetInt("speed", 1);
		// All four sprite states get the same AddSpeed_ name, so the button shows the current
		// speed whether idle, hovered, pressed or disabled.
		this.addSpeedButton.normalSprite = "AddSpeed_" + PlayerPrefs.GetInt("speed", 1).ToString();
		this.addSpeedButton.disabledSprite = "AddSpeed_" + PlayerPrefs.GetInt("speed", 1).ToString();
		this.addSpeedButton.hoverSprite = "AddSpeed_" + PlayerPrefs.GetInt("speed", 1).ToString();
		this.addSpeedButton.pressedSprite = "AddSpeed_" + PlayerPrefs.GetInt("speed", 1).ToString();
	}
	/// <summary>
	/// Starts the next enemy wave after Play_Fight has stopped the ticking on a record with
	/// nodeIsOver set. From wave 1 it loads the scene_model2 background and Group2; from wave 2 it
	/// loads scene_model3 and Group3. Either way it overwrites slots 6-11 of allPetCard in the same
	/// row order as BattleMagicStart, leaving the left team alone. Each new card gets a spawn
	/// effect and a PlayBornMagic, 0.1 s apart, and then attackCount moves past the wave record and
	/// ticking resumes.
	/// </summary>
	private IEnumerator GoOnButtonClick()
	{
		if (this.battleCount == 1)
		{
			if (MainPlayer.mainPlayer.currentBattleType == battleType.Adventure)
			{
				// Adventure battles take each wave's background from the selected scene's config;
				// other battle types use one fixed id for all three waves.
				this.backGroundName = Globe.StringEncryption(BaseData.dict_SceneInfo_AdventureConfig[MainPlayer.mainPlayer.currentSelectSceneId].scene_model2.ToString());
			}
			else
			{
				this.backGroundName = Globe.StringEncryption("172001");
			}
			this.LoadBackGround();
			// battleCount becomes 2 here and the label reads 2/3; the wave 2 branch writes 3/3
			// directly.
			this.battleCount++;
			this.battleCountLabel.text = "[ffffff]" + this.battleCount + "/3[-]";
			// Only the enemy side is swapped. Slots 6-8 take row 0 and slots 9-11 take row 1,
			// matching the layout BattleMagicStart built, so record positions keep pointing at the
			// same slots.
			this.petCardRight = MainPlayer.mainPlayer.heBattlePetCard_Group2;
			for (int i = 0; i < 3; i++)
			{
				this.allPetCard[i + 6] = this.petCardRight[0, i];
			}
			for (int j = 0; j < 3; j++)
			{
				this.allPetCard[j + 9] = this.petCardRight[1, j];
			}
			// foreach over a 2D array visits [0,0], [0,1], [0,2], [1,0] and so on, so row 0 cards
			// appear first. Empty slots are skipped without any delay.
			foreach (PetCard i in MainPlayer.mainPlayer.heBattlePetCard_Group2)
			{
				if (i != null)
				{
					// The spawn effect sits at dummy(standPos+1); for example, standPos 6 uses
					// dummy7. It gets a 0.3 s setTime life, and PlayBornMagic builds the card
					// itself 0.3 s later at the same anchor.
					GameObject magicBorn = (GameObject)UnityEngine.Object.Instantiate(Globe.allMagicObject["T210002"], this.dummys["dummy" + (i.standPos + 1).ToString()].position, this.dummys["dummy" + (i.standPos + 1).ToString()].rotation);
					magicBorn.transform.parent = base.gameObject.transform;
					magicBorn.transform.localEulerAngles = new Vector3(-90f, 0f, 0f);
					magicBorn.AddComponent<setTime>();
					magicBorn.GetComponent<setTime>().life = 0.3f;
					base.StartCoroutine(this.PlayBornMagic(this.dummys["dummy" + (i.standPos + 1).ToString()], i));
					// Waiting 0.1 s between cards staggers their arrival; with six enemies, the
					// last one starts 0.5 s after the first.
					yield return new WaitForSeconds(0.1f);
				}
			}
		}
		else if (this.battleCount == 2)
		{
			if (MainPlayer.mainPlayer.currentBattleType == battleType.Adventure)
			{
				this.backGroundName = Globe.StringEncryption(BaseData.dict_SceneInfo_AdventureConfig[MainPlayer.mainPlayer.currentSelectSceneId].scene_model3.ToString());
			}
			else
			{
				this.backGroundName = Globe.StringEncryption("172001");
			}
			this.LoadBackGround();
			this.battleCountLabel.text = "[ffffff]3/3[-]";
			this.petCardRight = MainPlayer.mainPlayer.heBattlePetCard_Group3;
			for (int i = 0; i < 3; i++)
			{
				this.allPetCard[i + 6] = this.petCardRight[0, i];
			}
			for (int j = 0; j < 3; j++)
			{
				this.allPetCard[j + 9] = this.petCardRight[1, j];
			}
			foreach (PetCard i in MainPlayer.mainPlayer.heBattlePetCard_Group3)
			{
				if (i != null)
				{
					GameObject magicBorn = (GameObject)UnityEngine.Object.Instantiate(Globe.allMagicObject["T210002"], this.dummys["dummy" + (i.standPos + 1).ToString()].position, this.dummys["dummy" + (i.standPos + 1).ToString()].rotation);
					magicBorn.transform.parent = base.gameObject.transform;
					magicBorn.transform.localEulerAngles = new Vector3(-90f, 0f, 0f);
					magicBorn.AddComponent<setTime>();
					magicBorn.GetComponent<setTime>().life = 0.3f;
					base.StartCoroutine(this.PlayBornMagic(this.dummys["dummy" + (i.standPos + 1).ToString()], i));
					yield return new WaitForSeconds(0.1f);
				}
			}
		}
		// Moves past the record whose nodeIsOver triggered the wave change, since Play_Fight
		// skipped its own increment for it. Then the one-second ticks restart after a 1 s delay.
		this.attackCount++;
		base.InvokeRepeating("Start_Coroutine", 1f, 1f);
		yield break;
	}
	/// <summary>
	/// Sets up a fresh battle. It resets the drop counts, applies the stored speed and mute
	/// settings, decides whether the skip button shows, loads the first background, lays out the
	/// twelve slots and hands off to Play_Magic, then yields one frame before hiding EmBattlePanel.
	/// </summary>
	private IEnumerator BattleMagicStart()
	{
		this.dropGoldCount = 0;
		this.dropBoxCount = 0;
		// During guide step 1 the stored speed is forced back to 1, so the tutorial fight starts
		// at normal speed even if the player chose a higher speed earlier.
		if (MainPlayer.mainPlayer.guideStepCount == 1)
		{
			PlayerPrefs.SetInt("speed", 1);
		}
		if (MainPlayer.mainPlayer.currentBattleType == battleType.Adventure)
		{
			// The skip button shows only in Adventure battles, and even there it is hidden when
			// currentSceneNodeId is nonzero and equals the selected scene. For example, node 5
			// with scene 5 hides it, while node 5 with scene 3, or node 0, shows it.
			if (MainPlayer.mainPlayer.currentSceneNodeId != 0 && MainPlayer.mainPlayer.currentSceneNodeId == MainPlayer.mainPlayer.currentSelectSceneId)
			{
				this.passFightButton.gameObject.SetActive(false);
			}
			else
			{
				this.passFightButton.gameObject.SetActive(true);
			}
		}
		else
		{
			this.passFightButton.gameObject.SetActive(false);
		}
		UnityEngine.Time.timeScale = PlayerPrefs.GetInt("speed", 1);
		this.addSpeedButton.normalSprite = "AddSpeed_" + PlayerPrefs.GetInt("speed", 1).ToString();
		this.addSpeedButton.disabledSprite = "AddSpeed_" + PlayerPrefs.GetInt("speed", 1).ToString();
		this.addSpeedButton.hoverSprite = "AddSpeed_" + PlayerPrefs.GetInt("speed", 1).ToString();
		this.addSpeedButton.pressedSprite = "AddSpeed_" + PlayerPrefs.GetInt("speed", 1).ToString();
		// Mute is stored as the string true or false; any value other than exactly true leaves
		// both sources at full volume.
		if (PlayerPrefs.GetString("IsMute", "false") == "true")
		{
			this.battleAudio.volume = 0f;
			this.damageAudio.volume = 0f;
		}
		else
		{
			this.battleAudio.volume = 1f;
			this.damageAudio.volume = 1f;
		}
		// Wave numbering restarts at 1 for every battle, and both the label and GoOnButtonClick
		// depend on it.
		this.battleCount = 1;
		if (MainPlayer.mainPlayer.currentBattleType == battleType.Adventure)
		{
			this.backGroundName = Globe.StringEncryption(BaseData.dict_SceneInfo_AdventureConfig[MainPlayer.mainPlayer.currentSelectSceneId].scene_model1.ToString());
		}
		else
		{
			this.backGroundName = Globe.StringEncryption("172001");
		}
		this.LoadBackGround();
		// Only Adventure and SectionTest battles show the n/3 wave counter; these are the same two
		// types that Play_Fight lets advance waves.
		if (MainPlayer.mainPlayer.currentBattleType == battleType.Adventure || MainPlayer.mainPlayer.currentBattleType == battleType.SectionTest)
		{
			this.battleCountLabel.gameObject.SetActive(true);
			this.battleCountLabel.text = "[ffffff]" + this.battleCount + "/3[-]";
		}
		else
		{
			this.battleCountLabel.gameObject.SetActive(false);
		}
		// Group1 is the first enemy wave; GoOnButtonClick swaps in Group2 and Group3 later.
		this.petCardLeft = MainPlayer.mainPlayer.myBattlePetCard;
		this.petCardRight = MainPlayer.mainPlayer.heBattlePetCard_Group1;
		// dummys is filled only on the first start and reused afterwards. Dictionary.Add throws if
		// two transforms in _dummystemp share a name, which would stop this coroutine before any
		// card is laid out.
		if (this.dummys.Count == 0)
		{
			foreach (Transform current in this._dummystemp)
			{
				this.dummys.Add(current.name, current);
			}
		}
		// A rerun on the same view empties the previous slot list and restarts at record 0. On the
		// first run the list is empty and attackCount keeps its default of 0.
		if (this.allPetCard.Count != 0)
		{
			this.allPetCard.Clear();
			this.attackCount = 0;
		}
		// Fills slots 0-11 in this order: left row 1, left row 0, right row 0, right row 1. For
		// example, petCardLeft[0,0] lands at slot 3 and petCardRight[1,2] at slot 11; the
		// BattleInfo positions depend on this exact order.
		for (int i = 0; i < 3; i++)
		{
			this.allPetCard.Add(this.petCardLeft[1, i]);
		}
		for (int i = 0; i < 3; i++)
		{
			this.allPetCard.Add(this.petCardLeft[0, i]);
		}
		for (int i = 0; i < 3; i++)
		{
			this.allPetCard.Add(this.petCardRight[0, i]);
		}
		for (int i = 0; i < 3; i++)
		{
			this.allPetCard.Add(this.petCardRight[1, i]);
		}
		// Play_Magic starts InitAllPetCard either now or after the asset bundles arrive, so the
		// cards appear only once their effects can be spawned.
		this.Play_Magic();
		// Hiding EmBattlePanel waits until the end of the frame. If Globe.EmBattlePanel is null,
		// nothing is hidden.
		yield return new WaitForEndOfFrame();
		if (Globe.EmBattlePanel != null)
		{
			Globe.EmBattlePanel.SetActive(false);
		}
		yield break;
	}
	/// <summary>
	/// Shows the starting cards. For each non-null slot in list order, it spawns the T210002 effect
	/// at the slot's dummy and starts PlayBornMagic, waiting 0.1 s between cards. Then it hides
	/// Globe.LoadingPanel and starts the ticks, with the first Start_Coroutine call 1 s later and
	/// one per second after that. Because each card is built 0.3 s after its spawn, the first round
	/// begins after every card exists.
	/// </summary>
	private IEnumerator InitAllPetCard()
	{
		foreach (PetCard current in this.allPetCard)
		{
			if (current != null)
			{
				GameObject magicBorn = (GameObject)UnityEngine.Object.Instantiate(Globe.allMagicObject["T210002"], this.dummys["dummy" + (current.standPos + 1).ToString()].position, this.dummys["dummy" + (current.standPos + 1).ToString()].rotation);
				magicBorn.transform.parent = base.gameObject.transform;
				magicBorn.transform.localEulerAngles = new Vector3(-90f, 0f, 0f);
				magicBorn.AddComponent<setTime>();
				magicBorn.GetComponent<setTime>().life = 0.3f;
				base.StartCoroutine(this.PlayBornMagic(this.dummys["dummy" + (current.standPos + 1).ToString()], current));
				yield return new WaitForSeconds(0.1f);
			}
		}
		Globe.LoadingPanel.SetActive(false);
		base.InvokeRepeating("Start_Coroutine", 1f, 1f);
		yield break;
	}
	/// <summary>
	/// Replaces the ambient effects and background texture for backGroundName. On a cache hit in
	/// Globe.allBackGroundTexture, it spawns the effects for that name and sets the texture at
	/// once. On a miss, it requests the bundle and leaves both to BackGroundComplete, so until the
	/// download finishes the old texture stays while its effects are already gone.
	/// </summary>
	private void LoadBackGround()
	{
		// i holds the count and j walks the list. Destroy takes effect at the end of the frame,
		// and the Clear below drops the references so the next call starts from an empty list.
		for (int i = this.sceneMagicObj.Count, j = 0; j < i; j++)
		{
			UnityEngine.Object.Destroy(this.sceneMagicObj[j]);
		}
		this.sceneMagicObj.Clear();
		if (Globe.allBackGroundTexture.ContainsKey(this.backGroundName))
		{
			string sceneKey;
			// A chain of string comparisons that works like a switch: six fixed background names
			// each map to one or two prefabs from Globe.allSceneMagicObject, and any other name
			// gets no ambient effect. Every effect goes under this object at local (0, 135, 0),
			// turned -90 degrees on x and scaled 200.
			if ((sceneKey = this.backGroundName) != null)
			{
				if (!(sceneKey == "16b81dfb94159854816863fe4713f79d"))
				{
					if (!(sceneKey == "655eec2f247e5fa423dbec8d2b2608e3"))
					{
						if (!(sceneKey == "7461c2f360cb57123663c583eb980218"))
						{
							if (!(sceneKey == "52645bc7191d61dd0ea2450734cfe81d"))
							{
								if (!(sceneKey == "806120ac313a0f308743116d7525ffe5"))
								{
									if (sceneKey == "d0789644a3de42ec4d746e94f8769781")
									{
										GameObject magicObj = (GameObject)UnityEngine.Object.Instantiate(Globe.allSceneMagicObject["T220018"]);
										magicObj.transform.parent = base.gameObject.transform;
										magicObj.transform.localPosition = new Vector3(0f, 135f, 0f);
										magicObj.transform.localEulerAngles = new Vector3(-90f, 0f, 0f);
										magicObj.transform.localScale = new Vector3(200f, 200f, 200f);
										this.sceneMagicObj.Add(magicObj);
										GameObject secondMagicObj = (GameObject)UnityEngine.Object.Instantiate(Globe.allSceneMagicObject["T220019"]);
										secondMagicObj.transform.parent = base.gameObject.transform;
										secondMagicObj.transform.localPosition = new Vector3(0f, 135f, 0f);
										secondMagicObj.transform.localEulerAngles = new Vector3(-90f, 0f, 0f);
										secondMagicObj.transform.localScale = new Vector3(200f, 200f, 200f);
										this.sceneMagicObj.Add(secondMagicObj);
									}
								}
								else
								{
									GameObject magicObj = (GameObject)UnityEngine.Object.Instantiate(Globe.allSceneMagicObject["T220021"]);
									magicObj.transform.parent = base.gameObject.transform;
									magicObj.transform.localPosition = new Vector3(0f, 135f, 0f);
									magicObj.transform.localEulerAngles = new Vector3(-90f, 0f, 0f);
									magicObj.transform.localScale = new Vector3(200f, 200f, 200f);
									this.sceneMagicObj.Add(magicObj);
									GameObject secondMagicObj = (GameObject)UnityEngine.Object.Instantiate(Globe.allSceneMagicObject["T220028"]);
									secondMagicObj.transform.parent = base.gameObject.transform;
									secondMagicObj.transform.localPosition = new Vector3(0f, 135f, 0f);
									secondMagicObj.transform.localEulerAngles = new Vector3(-90f, 0f, 0f);
									secondMagicObj.transform.localScale = new Vector3(200f, 200f, 200f);
									this.sceneMagicObj.Add(secondMagicObj);
								}
							}
							else
							{
								GameObject magicObj = (GameObject)UnityEngine.Object.Instantiate(Globe.allSceneMagicObject["T220019"]);
								magicObj.transform.parent = base.gameObject.transform;
								magicObj.transform.localPosition = new Vector3(0f, 135f, 0f);
								magicObj.transform.localEulerAngles = new Vector3(-90f, 0f, 0f);
								magicObj.transform.localScale = new Vector3(200f, 200f, 200f);
								this.sceneMagicObj.Add(magicObj);
								GameObject secondMagicObj = (GameObject)UnityEngine.Object.Instantiate(Globe.allSceneMagicObject["T220023"]);
								secondMagicObj.transform.parent = base.gameObject.transform;
								secondMagicObj.transform.localPosition = new Vector3(0f, 135f, 0f);
								secondMagicObj.transform.localEulerAngles = new Vector3(-90f, 0f, 0f);
								secondMagicObj.transform.localScale = new Vector3(200f, 200f, 200f);
								this.sceneMagicObj.Add(secondMagicObj);
							}
						}
						else
						{
							GameObject magicObj = (GameObject)UnityEngine.Object.Instantiate(Globe.allSceneMagicObject["T220020"]);
							magicObj.transform.parent = base.gameObject.transform;
							magicObj.transform.localPosition = new Vector3(0f, 135f, 0f);
							magicObj.transform.localEulerAngles = new Vector3(-90f, 0f, 0f);
							magicObj.transform.localScale = new Vector3(200f, 200f, 200f);
							this.sceneMagicObj.Add(magicObj);
							GameObject secondMagicObj = (GameObject)UnityEngine.Object.Instantiate(Globe.allSceneMagicObject["T220022"]);
							secondMagicObj.transform.parent = base.gameObject.transform;
							secondMagicObj.transform.localPosition = new Vector3(0f, 135f, 0f);
							secondMagicObj.transform.localEulerAngles = new Vector3(-90f, 0f, 0f);
							secondMagicObj.transform.localScale = new Vector3(200f, 200f, 200f);
							this.sceneMagicObj.Add(secondMagicObj);
						}
					}
					else
					{
						// This name gets a single effect, T220026; each of the other matched names
						// gets two.
						GameObject magicObj = (GameObject)UnityEngine.Object.Instantiate(Globe.allSceneMagicObject["T220026"]);
						magicObj.transform.parent = base.gameObject.transform;
						magicObj.transform.localPosition = new Vector3(0f, 135f, 0f);
						magicObj.transform.localEulerAngles = new Vector3(-90f, 0f, 0f);
						magicObj.transform.localScale = new Vector3(200f, 200f, 200f);
						this.sceneMagicObj.Add(magicObj);
					}
				}
				else
				{
					GameObject magicObj = (GameObject)UnityEngine.Object.Instantiate(Globe.allSceneMagicObject["T220017"]);
					magicObj.transform.parent = base.gameObject.transform;
					magicObj.transform.localPosition = new Vector3(0f, 135f, 0f);
					magicObj.transform.localEulerAngles = new Vector3(-90f, 0f, 0f);
					magicObj.transform.localScale = new Vector3(200f, 200f, 200f);
					this.sceneMagicObj.Add(magicObj);
					GameObject secondMagicObj = (GameObject)UnityEngine.Object.Instantiate(Globe.allSceneMagicObject["T220018"]);
					secondMagicObj.transform.parent = base.gameObject.transform;
					secondMagicObj.transform.localPosition = new Vector3(0f, 135f, 0f);
					secondMagicObj.transform.localEulerAngles = new Vector3(-90f, 0f, 0f);
					secondMagicObj.transform.localScale = new Vector3(200f, 200f, 200f);
					this.sceneMagicObj.Add(secondMagicObj);
				}
			}
			// The texture is assigned after the effects, and only on this cached path.
			this.backGroundTexture.mainTexture = Globe.allBackGroundTexture[this.backGroundName];
		}
		else
		{
			// The file is fetched from Globe.filePath plus the name plus .unity3d, and
			// BackGroundComplete receives the result.
			Globe.gameCore.GetComponent<MyResourceManager>().AddDownRequest(Globe.filePath + this.backGroundName + ".unity3d", this.BackGroundComplete, null);
		}
	}
	/// <summary>
	/// Download callback for a background bundle. It uses the bundle's main asset as the texture,
	/// caches it under backGroundName, spawns the same ambient effects as LoadBackGround for that
	/// name, and unloads the bundle while keeping the loaded texture. The name is read when the
	/// callback runs, not when the request was made, and this effect table has to be kept in step
	/// with the one in LoadBackGround.
	/// </summary>
	private void BackGroundComplete(WWW www, object _obj)
	{
		this.backGroundTexture.mainTexture = (www.assetBundle.mainAsset as Texture2D);
		// Dictionary.Add throws if the name is already present; LoadBackGround requests only names
		// it did not find in the cache.
		Globe.allBackGroundTexture.Add(this.backGroundName, www.assetBundle.mainAsset as Texture2D);
		string sceneKey;
		if ((sceneKey = this.backGroundName) != null)
		{
			if (!(sceneKey == "16b81dfb94159854816863fe4713f79d"))
			{
				if (!(sceneKey == "655eec2f247e5fa423dbec8d2b2608e3"))
				{
					if (!(sceneKey == "7461c2f360cb57123663c583eb980218"))
					{
						if (!(sceneKey == "52645bc7191d61dd0ea2450734cfe81d"))
						{
							if (!(sceneKey == "806120ac313a0f308743116d7525ffe5"))
							{
								if (sceneKey == "d0789644a3de42ec4d746e94f8769781")
								{
									GameObject magicObj = (GameObject)UnityEngine.Object.Instantiate(Globe.allSceneMagicObject["T220018"]);
									magicObj.transform.parent = base.gameObject.transform;
									magicObj.transform.localPosition = new Vector3(0f, 135f, 0f);
									magicObj.transform.localEulerAngles = new Vector3(-90f, 0f, 0f);
									magicObj.transform.localScale = new Vector3(200f, 200f, 200f);
									this.sceneMagicObj.Add(magicObj);
									GameObject secondMagicObj = (GameObject)UnityEngine.Object.Instantiate(Globe.allSceneMagicObject["T220019"]);
									secondMagicObj.transform.parent = base.gameObject.transform;
									secondMagicObj.transform.localPosition = new Vector3(0f, 135f, 0f);
									secondMagicObj.transform.localEulerAngles = new Vector3(-90f, 0f, 0f);
									secondMagicObj.transform.localScale = new Vector3(200f, 200f, 200f);
									this.sceneMagicObj.Add(secondMagicObj);
								}
							}
							else
							{
								GameObject magicObj = (GameObject)UnityEngine.Object.Instantiate(Globe.allSceneMagicObject["T220021"]);
								magicObj.transform.parent = base.gameObject.transform;
								magicObj.transform.localPosition = new Vector3(0f, 135f, 0f);
								magicObj.transform.localEulerAngles = new Vector3(-90f, 0f, 0f);
								magicObj.transform.localScale = new Vector3(200f, 200f, 200f);
								this.sceneMagicObj.Add(magicObj);
								GameObject secondMagicObj = (GameObject)UnityEngine.Object.Instantiate(Globe.allSceneMagicObject["T220028"]);
								secondMagicObj.transform.parent = base.gameObject.transform;
								secondMagicObj.transform.localPosition = new Vector3(0f, 135f, 0f);
								secondMagicObj.transform.localEulerAngles = new Vector3(-90f, 0f, 0f);
								secondMagicObj.transform.localScale = new Vector3(200f, 200f, 200f);
								this.sceneMagicObj.Add(secondMagicObj);
							}
						}
						else
						{
							GameObject magicObj = (GameObject)UnityEngine.Object.Instantiate(Globe.allSceneMagicObject["T220019"]);
							magicObj.transform.parent = base.gameObject.transform;
							magicObj.transform.localPosition = new Vector3(0f, 135f, 0f);
							magicObj.transform.localEulerAngles = new Vector3(-90f, 0f, 0f);
							magicObj.transform.localScale = new Vector3(200f, 200f, 200f);
							this.sceneMagicObj.Add(magicObj);
							GameObject secondMagicObj = (GameObject)UnityEngine.Object.Instantiate(Globe.allSceneMagicObject["T220023"]);
							secondMagicObj.transform.parent = base.gameObject.transform;
							secondMagicObj.transform.localPosition = new Vector3(0f, 135f, 0f);
							secondMagicObj.transform.localEulerAngles = new Vector3(-90f, 0f, 0f);
							secondMagicObj.transform.localScale = new Vector3(200f, 200f, 200f);
							this.sceneMagicObj.Add(secondMagicObj);
						}
					}
					else
					{
						GameObject magicObj = (GameObject)UnityEngine.Object.Instantiate(Globe.allSceneMagicObject["T220020"]);
						magicObj.transform.parent = base.gameObject.transform;
						magicObj.transform.localPosition = new Vector3(0f, 135f, 0f);
						magicObj.transform.localEulerAngles = new Vector3(-90f, 0f, 0f);
						magicObj.transform.localScale = new Vector3(200f, 200f, 200f);
						this.sceneMagicObj.Add(magicObj);
						GameObject secondMagicObj = (GameObject)UnityEngine.Object.Instantiate(Globe.allSceneMagicObject["T220022"]);
						secondMagicObj.transform.parent = base.gameObject.transform;
						secondMagicObj.transform.localPosition = new Vector3(0f, 135f, 0f);
						secondMagicObj.transform.localEulerAngles = new Vector3(-90f, 0f, 0f);
						secondMagicObj.transform.localScale = new Vector3(200f, 200f, 200f);
						this.sceneMagicObj.Add(secondMagicObj);
					}
				}
				else
				{
					GameObject magicObj = (GameObject)UnityEngine.Object.Instantiate(Globe.allSceneMagicObject["T220026"]);
					magicObj.transform.parent = base.gameObject.transform;
					magicObj.transform.localPosition = new Vector3(0f, 135f, 0f);
					magicObj.transform.localEulerAngles = new Vector3(-90f, 0f, 0f);
					magicObj.transform.localScale = new Vector3(200f, 200f, 200f);
					this.sceneMagicObj.Add(magicObj);
				}
			}
			else
			{
				GameObject magicObj = (GameObject)UnityEngine.Object.Instantiate(Globe.allSceneMagicObject["T220017"]);
				magicObj.transform.parent = base.gameObject.transform;
				magicObj.transform.localPosition = new Vector3(0f, 135f, 0f);
				magicObj.transform.localEulerAngles = new Vector3(-90f, 0f, 0f);
				magicObj.transform.localScale = new Vector3(200f, 200f, 200f);
				this.sceneMagicObj.Add(magicObj);
				GameObject secondMagicObj = (GameObject)UnityEngine.Object.Instantiate(Globe.allSceneMagicObject["T220018"]);
				secondMagicObj.transform.parent = base.gameObject.transform;
				secondMagicObj.transform.localPosition = new Vector3(0f, 135f, 0f);
				secondMagicObj.transform.localEulerAngles = new Vector3(-90f, 0f, 0f);
				secondMagicObj.transform.localScale = new Vector3(200f, 200f, 200f);
				this.sceneMagicObj.Add(secondMagicObj);
			}
		}
		// Unload(false) frees the bundle but keeps the texture just taken from it, which the cache
		// and the UITexture still use.
		www.assetBundle.Unload(false);
	}
	/// <summary>
	/// Takes the round records from MainPlayer and makes sure the battle sounds and effect prefabs
	/// are loaded before InitAllPetCard runs. The chain is Complete, then LoadSkillMagicComplete if
	/// the prefab cache is empty, then InitAllPetCard. Each path that reaches InitAllPetCard also
	/// stamps MainPlayer.viewEndTime with the current time.
	/// </summary>
	public void Play_Magic()
	{
		this.allBattleInfo = MainPlayer.mainPlayer.allBattleInfo;
		// Only the audio cache is checked here; the prefab cache is checked in Complete. This
		// shortcut therefore expects both caches to have been filled together in an earlier
		// battle.
		if (Globe.AllBattleAudio.Count == 0)
		{
			Globe.gameCore.GetComponent<MyResourceManager>().AddDownRequest(Globe.filePath + Globe.StringEncryption("AllBattleSound") + ".unity3d", this.Complete, null);
		}
		else
		{
			// Started by name, the same string form that lets Start_Coroutine stop Play_Fight by
			// name.
			base.StartCoroutine("InitAllPetCard");
			MainPlayer.viewEndTime = DateTime.Now;
		}
	}
	/// <summary>
	/// Download callback for the sound bundle. It adds attack_0 to attack_5, damage_1 to damage_3
	/// and six named clips to Globe.AllBattleAudio. Then it unloads the bundle and either requests
	/// the effect bundle or, if those prefabs are already cached, starts InitAllPetCard.
	/// </summary>
	private void Complete(WWW www, object _obj)
	{
		// An exception, such as Dictionary.Add meeting a key that is already cached, is only
		// logged. The clips after the failing one are not added, yet loading still continues to
		// the next stage.
		try
		{
			// attack_0 is loaded along with attack_1 to attack_5 because StartConjureMagic plays
			// it for skill 27010101.
			for (int i = 0; i < 6; i++)
			{
				Globe.AllBattleAudio.Add("attack_" + i.ToString(), www.assetBundle.Load("attack_" + i.ToString()) as AudioClip);
			}
			for (int j = 1; j < 4; j++)
			{
				Globe.AllBattleAudio.Add("damage_" + j.ToString(), www.assetBundle.Load("damage_" + j.ToString()) as AudioClip);
			}
			Globe.AllBattleAudio.Add("cure", www.assetBundle.Load("cure") as AudioClip);
			Globe.AllBattleAudio.Add("battle_a", www.assetBundle.Load("battle_a") as AudioClip);
			Globe.AllBattleAudio.Add("battle_b", www.assetBundle.Load("battle_b") as AudioClip);
			Globe.AllBattleAudio.Add("battle_c", www.assetBundle.Load("battle_c") as AudioClip);
			Globe.AllBattleAudio.Add("fail", www.assetBundle.Load("fail") as AudioClip);
			Globe.AllBattleAudio.Add("succeed", www.assetBundle.Load("succeed") as AudioClip);
		}
		catch (Exception ex)
		{
			Debug.Log(ex.Message);
		}
		www.assetBundle.Unload(false);
		if (Globe.allMagicObject.Count == 0)
		{
			Globe.gameCore.GetComponent<MyResourceManager>().AddDownRequest(Globe.filePath + Globe.StringEncryption("AllSkillMagic") + ".unity3d", this.LoadSkillMagicComplete, null);
		}
		else
		{
			base.StartCoroutine("InitAllPetCard");
			MainPlayer.viewEndTime = DateTime.Now;
		}
	}
	/// <summary>
	/// Download callback for the effect bundle. It caches each prefab under its asset name in
	/// Globe.allMagicObject, where effect FileName values from the magic data, skill Icon1 values
	/// and fixed keys such as T210002 and T220050 to T220054 are later looked up; a key missing
	/// there throws KeyNotFoundException at spawn time. After unloading the bundle, it starts
	/// InitAllPetCard.
	/// </summary>
	private void LoadSkillMagicComplete(WWW www, object _obj)
	{
		try
		{
			// The first Add that throws, for example on an existing key, ends this run of Adds.
			// The remaining prefabs are skipped, but the catch below lets the battle start anyway.
			Globe.allMagicObject.Add("T140001", www.assetBundle.Load("T140001") as GameObject);
			Globe.allMagicObject.Add("T210000", www.assetBundle.Load("T210000") as GameObject);
			Globe.allMagicObject.Add("T210031", www.assetBundle.Load("T210031") as GameObject);
			Globe.allMagicObject.Add("T210032", www.assetBundle.Load("T210032") as GameObject);
			Globe.allMagicObject.Add("T210033", www.assetBundle.Load("T210033") as GameObject);
			Globe.allMagicObject.Add("T210034", www.assetBundle.Load("T210034") as GameObject);
			Globe.allMagicObject.Add("T210035", www.assetBundle.Load("T210035") as GameObject);
			Globe.allMagicObject.Add("T210036", www.assetBundle.Load("T210036") as GameObject);
			Globe.allMagicObject.Add("T210037", www.assetBundle.Load("T210037") as GameObject);
			Globe.allMagicObject.Add("T210038", www.assetBundle.Load("T210038") as GameObject);
			Globe.allMagicObject.Add("T210039", www.assetBundle.Load("T210039") as GameObject);
			Globe.allMagicObject.Add("T210040", www.assetBundle.Load("T210040") as GameObject);
			Globe.allMagicObject.Add("T210041", www.assetBundle.Load("T210041") as GameObject);
			Globe.allMagicObject.Add("T210093", www.assetBundle.Load("T210093") as GameObject);
			Globe.allMagicObject.Add("T210094", www.assetBundle.Load("T210094") as GameObject);
			Globe.allMagicObject.Add("T210095", www.assetBundle.Load("T210095") as GameObject);
			Globe.allMagicObject.Add("T210096", www.assetBundle.Load("T210096") as GameObject);
			Globe.allMagicObject.Add("T210097", www.assetBundle.Load("T210097") as GameObject);
			Globe.allMagicObject.Add("T210098", www.assetBundle.Load("T210098") as GameObject);
			Globe.allMagicObject.Add("T210099", www.assetBundle.Load("T210099") as GameObject);
			Globe.allMagicObject.Add("T210100", www.assetBundle.Load("T210100") as GameObject);
			Globe.allMagicObject.Add("T210101", www.assetBundle.Load("T210101") as GameObject);
			Globe.allMagicObject.Add("T210102", www.assetBundle.Load("T210102") as GameObject);
			Globe.allMagicObject.Add("T210103", www.assetBundle.Load("T210103") as GameObject);
			Globe.allMagicObject.Add("T210104", www.assetBundle.Load("T210104") as GameObject);
			Globe.allMagicObject.Add("T210105", www.assetBundle.Load("T210105") as GameObject);
			Globe.allMagicObject.Add("T210106", www.assetBundle.Load("T210106") as GameObject);
			Globe.allMagicObject.Add("T210107", www.assetBundle.Load("T210107") as GameObject);
			Globe.allMagicObject.Add("T210108", www.assetBundle.Load("T210108") as GameObject);
			Globe.allMagicObject.Add("T220027", www.assetBundle.Load("T220027") as GameObject);
			Globe.allMagicObject.Add("T220030", www.assetBundle.Load("T220030") as GameObject);
			Globe.allMagicObject.Add("T230012", www.assetBundle.Load("T230012") as GameObject);
			Globe.allMagicObject.Add("T230013", www.assetBundle.Load("T230013") as GameObject);
			Globe.allMagicObject.Add("T230014", www.assetBundle.Load("T230014") as GameObject);
			Globe.allMagicObject.Add("T230015", www.assetBundle.Load("T230015") as GameObject);
			Globe.allMagicObject.Add("T230016", www.assetBundle.Load("T230016") as GameObject);
			Globe.allMagicObject.Add("T230017", www.assetBundle.Load("T230017") as GameObject);
			Globe.allMagicObject.Add("T230018", www.assetBundle.Load("T230018") as GameObject);
			Globe.allMagicObject.Add("T230019", www.assetBundle.Load("T230019") as GameObject);
			Globe.allMagicObject.Add("T230020", www.assetBundle.Load("T230020") as GameObject);
			Globe.allMagicObject.Add("T230021", www.assetBundle.Load("T230021") as GameObject);
			Globe.allMagicObject.Add("T230064", www.assetBundle.Load("T230064") as GameObject);
			Globe.allMagicObject.Add("T230066", www.assetBundle.Load("T230066") as GameObject);
			Globe.allMagicObject.Add("T230067", www.assetBundle.Load("T230067") as GameObject);
			Globe.allMagicObject.Add("T230068", www.assetBundle.Load("T230068") as GameObject);
			Globe.allMagicObject.Add("T230069", www.assetBundle.Load("T230069") as GameObject);
			Globe.allMagicObject.Add("T230070", www.assetBundle.Load("T230070") as GameObject);
			Globe.allMagicObject.Add("T230080", www.assetBundle.Load("T230080") as GameObject);
			Globe.allMagicObject.Add("T230081", www.assetBundle.Load("T230081") as GameObject);
			Globe.allMagicObject.Add("T230082", www.assetBundle.Load("T230082") as GameObject);
			Globe.allMagicObject.Add("T230084", www.assetBundle.Load("T230084") as GameObject);
			Globe.allMagicObject.Add("T230085", www.assetBundle.Load("T230085") as GameObject);
			Globe.allMagicObject.Add("T230086", www.assetBundle.Load("T230086") as GameObject);
			Globe.allMagicObject.Add("T230087", www.assetBundle.Load("T230087") as GameObject);
			Globe.allMagicObject.Add("T230088", www.assetBundle.Load("T230088") as GameObject);
			// T210002 is the effect used both when cards appear and when they die, so the card
			// spawn in InitAllPetCard depends on it.
			Globe.allMagicObject.Add("T210002", www.assetBundle.Load("T210002") as GameObject);
			Globe.allMagicObject.Add("T210003", www.assetBundle.Load("T210003") as GameObject);
			Globe.allMagicObject.Add("T230091", www.assetBundle.Load("T230091") as GameObject);
			Globe.allMagicObject.Add("T230093", www.assetBundle.Load("T230093") as GameObject);
			Globe.allMagicObject.Add("T230094", www.assetBundle.Load("T230094") as GameObject);
			Globe.allMagicObject.Add("T230095", www.assetBundle.Load("T230095") as GameObject);
			Globe.allMagicObject.Add("T230096", www.assetBundle.Load("T230096") as GameObject);
			Globe.allMagicObject.Add("T230097", www.assetBundle.Load("T230097") as GameObject);
			Globe.allMagicObject.Add("T230098", www.assetBundle.Load("T230098") as GameObject);
			Globe.allMagicObject.Add("T230099", www.assetBundle.Load("T230099") as GameObject);
			Globe.allMagicObject.Add("T230100", www.assetBundle.Load("T230100") as GameObject);
			Globe.allMagicObject.Add("T230101", www.assetBundle.Load("T230101") as GameObject);
			Globe.allMagicObject.Add("T230102", www.assetBundle.Load("T230102") as GameObject);
			// PlayBornMagic uses T220050 to T220054 to mark cards, chosen by card id.
			Globe.allMagicObject.Add("T220050", www.assetBundle.Load("T220050") as GameObject);
			Globe.allMagicObject.Add("T220051", www.assetBundle.Load("T220051") as GameObject);
			Globe.allMagicObject.Add("T220052", www.assetBundle.Load("T220052") as GameObject);
			Globe.allMagicObject.Add("T220053", www.assetBundle.Load("T220053") as GameObject);
			Globe.allMagicObject.Add("T220054", www.assetBundle.Load("T220054") as GameObject);
			Globe.allMagicObject.Add("T230103", www.assetBundle.Load("T230103") as GameObject);
			Globe.allMagicObject.Add("T230104", www.assetBundle.Load("T230104") as GameObject);
			Globe.allMagicObject.Add("T230105", www.assetBundle.Load("T230105") as GameObject);
			// Keys without the T prefix are looked up the same way. StartConjureMagic looks up
			// skill_data.Icon1.ToString() in this cache for skills whose sixth id digit is 6 or 7.
			Globe.allMagicObject.Add("151001", www.assetBundle.Load("151001") as GameObject);
			Globe.allMagicObject.Add("151002", www.assetBundle.Load("151002") as GameObject);
			Globe.allMagicObject.Add("151003", www.assetBundle.Load("151003") as GameObject);
			Globe.allMagicObject.Add("151004", www.assetBundle.Load("151004") as GameObject);
			Globe.allMagicObject.Add("151005", www.assetBundle.Load("151005") as GameObject);
			Globe.allMagicObject.Add("151006", www.assetBundle.Load("151006") as GameObject);
			Globe.allMagicObject.Add("151007", www.assetBundle.Load("151007") as GameObject);
			Globe.allMagicObject.Add("152001", www.assetBundle.Load("152001") as GameObject);
			Globe.allMagicObject.Add("152002", www.assetBundle.Load("152002") as GameObject);
			Globe.allMagicObject.Add("152003", www.assetBundle.Load("152003") as GameObject);
			Globe.allMagicObject.Add("152004", www.assetBundle.Load("152004") as GameObject);
			Globe.allMagicObject.Add("152005", www.assetBundle.Load("152005") as GameObject);
			Globe.allMagicObject.Add("152006", www.assetBundle.Load("152006") as GameObject);
			Globe.allMagicObject.Add("152007", www.assetBundle.Load("152007") as GameObject);
			Globe.allMagicObject.Add("153001", www.assetBundle.Load("153001") as GameObject);
			Globe.allMagicObject.Add("153002", www.assetBundle.Load("153002") as GameObject);
			Globe.allMagicObject.Add("153003", www.assetBundle.Load("153003") as GameObject);
			Globe.allMagicObject.Add("153004", www.assetBundle.Load("153004") as GameObject);
			Globe.allMagicObject.Add("153005", www.assetBundle.Load("153005") as GameObject);
			Globe.allMagicObject.Add("153006", www.assetBundle.Load("153006") as GameObject);
			Globe.allMagicObject.Add("153007", www.assetBundle.Load("153007") as GameObject);
			Globe.allMagicObject.Add("154001", www.assetBundle.Load("154001") as GameObject);
			Globe.allMagicObject.Add("154002", www.assetBundle.Load("154002") as GameObject);
			Globe.allMagicObject.Add("154003", www.assetBundle.Load("154003") as GameObject);
			Globe.allMagicObject.Add("154004", www.assetBundle.Load("154004") as GameObject);
			Globe.allMagicObject.Add("154005", www.assetBundle.Load("154005") as GameObject);
			Globe.allMagicObject.Add("154006", www.assetBundle.Load("154006") as GameObject);
			Globe.allMagicObject.Add("154007", www.assetBundle.Load("154007") as GameObject);
		}
		catch (Exception ex)
		{
			Debug.Log(ex.Message);
		}
		// Keeps the loaded prefabs after freeing the bundle, since the cache refers to them.
		www.assetBundle.Unload(false);
		base.StartCoroutine("InitAllPetCard");
		MainPlayer.viewEndTime = DateTime.Now;
	}
	/// <summary>
	/// Called once per second by InvokeRepeating. While records remain, it starts one Play_Fight;
	/// when attackCount reaches allBattleInfo.Count, it stops the ticks and starts PlayOver. For
	/// example, with 10 records, the tick after record 9 finishes sees attackCount 10 and ends the
	/// battle.
	/// </summary>
	private void Start_Coroutine()
	{
		// A round waits 0.4 s before it increments attackCount, so with one-second ticks the next
		// tick sees the new index. Since timeScale scales both the wait and the tick, this holds
		// at every speed.
		if (this.attackCount < this.allBattleInfo.Count)
		{
			base.StartCoroutine("Play_Fight");
		}
		else
		{
			// Stopping by name works because Play_Fight was started with the string form.
			// CancelInvoke ends the ticks before PlayOver runs, so no further round starts.
			base.StopCoroutine("Play_Fight");
			base.CancelInvoke("Start_Coroutine");
			base.StartCoroutine("PlayOver");
		}
	}
	/// <summary>
	/// Plays one round from the record at attackCount. It stores the round's skill and magic data,
	/// starts the conjure, doom and damage coroutines together, and animates the attacker. After
	/// 0.4 s it knocks back defenders and schedules removal of dead cards, then either advances,
	/// hands over to the next wave, or ends the battle.
	/// </summary>
	private IEnumerator Play_Fight()
	{
		this.goldLabel.text = this.allBattleInfo[this.attackCount].roundCount.ToString();
		// These two lookups must succeed before the coroutines start, because all three coroutines
		// read skill_data and magic_data; a skill id missing from GameData throws here.
		this.skill_data = GameData.DictSkillTemplate[this.allBattleInfo[this.attackCount].skill_ID];
		this.magic_data = GameData.Dict_MagicID[GameData.DictSkillTemplate[this.allBattleInfo[this.attackCount].skill_ID].MagicID];
		// The coroutines receive attackCount by value, so their record lookups stay on this round
		// even after the index moves on.
		base.StartCoroutine(this.StartConjureMagic(this.attackCount));
		base.StartCoroutine(this.StartDoomMagic(this.attackCount));
		base.StartCoroutine(this.StartDamageMagic(this.attackCount));
		// Skill 27010101 only tilts the attacker by 20 degrees and back in 0.1 s after a 0.1 s
		// delay: -20 for the left side (standPos 0-5) and +20 for the right. Every other skill
		// pulses the card's scale from 1.1 and slides the card in.
		if (this.skill_data.SkillId == 27010101)
		{
			if (this.allPetCard[this.allBattleInfo[this.attackCount].attack_Pos].standPos <= 5)
			{
				iTween.RotateFrom(this.allPetCard[this.allBattleInfo[this.attackCount].attack_Pos].petCard, iTween.Hash(new object[]
				{
					"z",
					-20,
					"easeType",
					"easeInOutBack",
					"time",
					0.1f,
					"loopType",
					"none",
					"delay",
					0.1
				}));
			}
			else
			{
				iTween.RotateFrom(this.allPetCard[this.allBattleInfo[this.attackCount].attack_Pos].petCard, iTween.Hash(new object[]
				{
					"z",
					20,
					"easeType",
					"easeInOutBack",
					"time",
					0.1f,
					"loopType",
					"none",
					"delay",
					0.1
				}));
			}
		}
		else
		{
			iTween.ScaleFrom(this.allPetCard[this.allBattleInfo[this.attackCount].attack_Pos].petCard, iTween.Hash(new object[]
			{
				"x",
				1.1,
				"y",
				1.1,
				"z",
				1.1,
				"easeType",
				"easeInOutBack",
				"time",
				0.3f,
				"loopType",
				"none",
				"delay",
				0.1
			}));
			// The card's TweenPosition, set up in PlayBornMagic, is switched off so it does not
			// fight the iTween move; TweenPosEnable turns it back on after 0.45 s.
			this.allPetCard[this.allBattleInfo[this.attackCount].attack_Pos].petCard.GetComponent<TweenPosition>().enabled = false;
			base.StartCoroutine(this.TweenPosEnable(this.allPetCard[this.allBattleInfo[this.attackCount].attack_Pos].petCard));
			// MoveFrom starts the card 0.2 units away and returns it over 0.3 s. Left-side cards
			// start at x+0.2 and right-side cards at x-0.2.
			if (this.allPetCard[this.allBattleInfo[this.attackCount].attack_Pos].standPos <= 5)
			{
				iTween.MoveFrom(this.allPetCard[this.allBattleInfo[this.attackCount].attack_Pos].petCard, new Vector3(this.allPetCard[this.allBattleInfo[this.attackCount].attack_Pos].petCard.transform.position.x + 0.2f, this.allPetCard[this.allBattleInfo[this.attackCount].attack_Pos].petCard.transform.position.y, this.allPetCard[this.allBattleInfo[this.attackCount].attack_Pos].petCard.transform.position.z), 0.3f);
			}
			else
			{
				iTween.MoveFrom(this.allPetCard[this.allBattleInfo[this.attackCount].attack_Pos].petCard, new Vector3(this.allPetCard[this.allBattleInfo[this.attackCount].attack_Pos].petCard.transform.position.x - 0.2f, this.allPetCard[this.allBattleInfo[this.attackCount].attack_Pos].petCard.transform.position.y, this.allPetCard[this.allBattleInfo[this.attackCount].attack_Pos].petCard.transform.position.z), 0.3f);
			}
		}
		// Defender reactions wait 0.4 s of scaled time so they follow the attacker's move.
		yield return new WaitForSeconds(0.4f);
		// Cure and Attach skills cause no knockback, though any target flagged dead is still
		// destroyed 0.5 s later. Other skills knock each target back and play the death effect for
		// dead ones. The dead list, like isHit and hurt_HP, runs parallel to defender_Pos.
		if (this.skill_data.UsageType == eUsageType.Cure || this.skill_data.UsageType == eUsageType.Attach)
		{
			for (int i = 0; i < this.allBattleInfo[this.attackCount].defender_Pos.Count; i++)
			{
				if (this.allBattleInfo[this.attackCount].dead[i] == 1)
				{
					UnityEngine.Object.Destroy(this.allPetCard[this.allBattleInfo[this.attackCount].defender_Pos[i]].petCard, 0.5f);
				}
			}
		}
		else
		{
			for (int i = 0; i < this.allBattleInfo[this.attackCount].defender_Pos.Count; i++)
			{
				// Knockback goes the opposite way from the attacker's slide: left-side defenders
				// start at x-0.2, right-side ones at x+0.2, and both return over 0.5 s.
				if (this.allPetCard[this.allBattleInfo[this.attackCount].defender_Pos[i]].standPos <= 5)
				{
					this.allPetCard[this.allBattleInfo[this.attackCount].defender_Pos[i]].petCard.GetComponent<TweenPosition>().enabled = false;
					base.StartCoroutine(this.TweenPosEnable(this.allPetCard[this.allBattleInfo[this.attackCount].defender_Pos[i]].petCard));
					iTween.MoveFrom(this.allPetCard[this.allBattleInfo[this.attackCount].defender_Pos[i]].petCard, new Vector3(this.allPetCard[this.allBattleInfo[this.attackCount].defender_Pos[i]].petCard.transform.position.x - 0.2f, this.allPetCard[this.allBattleInfo[this.attackCount].defender_Pos[i]].petCard.transform.position.y, this.allPetCard[this.allBattleInfo[this.attackCount].defender_Pos[i]].petCard.transform.position.z), 0.5f);
				}
				else
				{
					this.allPetCard[this.allBattleInfo[this.attackCount].defender_Pos[i]].petCard.GetComponent<TweenPosition>().enabled = false;
					base.StartCoroutine(this.TweenPosEnable(this.allPetCard[this.allBattleInfo[this.attackCount].defender_Pos[i]].petCard));
					iTween.MoveFrom(this.allPetCard[this.allBattleInfo[this.attackCount].defender_Pos[i]].petCard, new Vector3(this.allPetCard[this.allBattleInfo[this.attackCount].defender_Pos[i]].petCard.transform.position.x + 0.2f, this.allPetCard[this.allBattleInfo[this.attackCount].defender_Pos[i]].petCard.transform.position.y, this.allPetCard[this.allBattleInfo[this.attackCount].defender_Pos[i]].petCard.transform.position.z), 0.5f);
				}
				if (this.allBattleInfo[this.attackCount].dead[i] == 1)
				{
					// Position and rotation are captured now because the card is destroyed 0.5 s
					// later, when the death effect fires. The slot index defender_Pos[i] is what
					// arrives as _standPos, so drops are rolled for slots 6-11.
					base.StartCoroutine(this.PlayDieAwayMagic(this.allPetCard[this.allBattleInfo[this.attackCount].defender_Pos[i]].petCard.transform.position, this.allPetCard[this.allBattleInfo[this.attackCount].defender_Pos[i]].petCard.transform.rotation, this.allBattleInfo[this.attackCount].defender_Pos[i]));
					UnityEngine.Object.Destroy(this.allPetCard[this.allBattleInfo[this.attackCount].defender_Pos[i]].petCard, 0.5f);
				}
			}
		}
		// isOver 1 ends the battle at once. Otherwise, Adventure and SectionTest advance one
		// record; on nodeIsOver 1 they instead stop the ticks, wait 0.5 s and let GoOnButtonClick
		// change the wave and do the increment itself. SingleDungeon, Reward and BlunderAttack
		// simply advance.
		if (this.allBattleInfo[this.attackCount].isOver != 1)
		{
			if (MainPlayer.mainPlayer.currentBattleType == battleType.Adventure || MainPlayer.mainPlayer.currentBattleType == battleType.SectionTest)
			{
				if (this.allBattleInfo[this.attackCount].nodeIsOver == 1)
				{
					base.CancelInvoke("Start_Coroutine");
					yield return new WaitForSeconds(0.5f);
					base.StartCoroutine("GoOnButtonClick");
				}
				else
				{
					this.attackCount++;
				}
			}
			else
			{
				if (MainPlayer.mainPlayer.currentBattleType == battleType.SingleDungeon || MainPlayer.mainPlayer.currentBattleType == battleType.Reward || MainPlayer.mainPlayer.currentBattleType == battleType.BlunderAttack)
				{
					this.attackCount++;
				}
			}
		}
		else
		{
			// Stops the ticks first so that no further round, and no second PlayOver, is started
			// by Start_Coroutine.
			base.CancelInvoke("Start_Coroutine");
			base.StartCoroutine("PlayOver");
		}
		yield break;
	}
	/// <summary>
	/// Re-enables the card's TweenPosition 0.45 s after a knockback or slide began. A card
	/// destroyed in the meantime compares equal to null under Unity's overloaded operator, so it is
	/// skipped.
	/// </summary>
	private IEnumerator TweenPosEnable(GameObject _petCardObj)
	{
		yield return new WaitForSeconds(0.45f);
		if (_petCardObj != null)
		{
			_petCardObj.GetComponent<TweenPosition>().enabled = true;
		}
		yield break;
	}
	/// <summary>
	/// Ends the battle. After a won Adventure battle, it spawns the remaining drops so the totals
	/// reach itemAndCount.Count chests and 4 coins; for example, 3 items with 1 chest already
	/// dropped adds 2 chests here. One second later it destroys every card and the drops under this
	/// object, then sends the completion message.
	/// </summary>
	private IEnumerator PlayOver()
	{
		if (MainPlayer.mainPlayer.isBattleWinOrFail == 1 && MainPlayer.mainPlayer.currentBattleType == battleType.Adventure)
		{
			// Chests start at dropBoxCount, so the ones already dropped in PlayDieAwayMagic are
			// not repeated; if that count is already at or past itemAndCount.Count, none are
			// added.
			for (int i = this.dropBoxCount; i < MainPlayer.mainPlayer.accountInfo.itemAndCount.Count; i++)
			{
				// Each chest starts at local (461, 0, 0), scaled 0.7, with a 90 by 90 closed-chest
				// sprite.
				GameObject dropObj = (GameObject)UnityEngine.Object.Instantiate(this.dropIntanceObj);
				dropObj.transform.parent = base.gameObject.transform;
				dropObj.transform.localPosition = new Vector3(461f, 0f, 0f);
				dropObj.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
				dropObj.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
				dropObj.transform.Find("Sprite").GetComponent<UISprite>().width = 90;
				dropObj.transform.Find("Sprite").GetComponent<UISprite>().height = 90;
				dropObj.transform.Find("Sprite").GetComponent<UISprite>().spriteName = "ChestsShut";
				// The first hop goes to half the start x and 240 units up, giving (230.5, 240);
				// the second goes to a random point with x and y in 0-80. The second move is
				// delayed 0.5 s, which equals the first move's 0.3 s delay plus its 0.2 s time, so
				// it starts as the first one ends.
				Vector3 vec = new Vector3(dropObj.transform.localPosition.x / 2f, dropObj.transform.localPosition.y + 240f, 0f);
				Vector3 vec2 = new Vector3(UnityEngine.Random.value * 80f, UnityEngine.Random.value * 80f, 0f);
				iTween.MoveTo(dropObj, iTween.Hash(new object[]
				{
					"position",
					vec,
					"time",
					0.2f,
					"easeType",
					iTween.EaseType.easeOutQuad,
					"delay",
					0.3f,
					"islocal",
					true
				}));
				iTween.MoveTo(dropObj, iTween.Hash(new object[]
				{
					"position",
					vec2,
					"time",
					0.2f,
					"easeType",
					iTween.EaseType.easeInQuad,
					"delay",
					0.5f,
					"islocal",
					true
				}));
				// Clicking a drop sends it 600 units up through DropObjFlyOut.
				UIEventListener.Get(dropObj).onClick += this.DropObjFlyOut;
			}
			// Coins are filled up to 4 the same way, smaller at scale 0.5 with a 68 by 68 gold
			// sprite.
			for (int i = this.dropGoldCount; i < 4; i++)
			{
				GameObject dropObj = (GameObject)UnityEngine.Object.Instantiate(this.dropIntanceObj);
				dropObj.transform.parent = base.gameObject.transform;
				dropObj.transform.localPosition = new Vector3(461f, 0f, 0f);
				dropObj.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
				dropObj.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
				dropObj.transform.Find("Sprite").GetComponent<UISprite>().width = 68;
				dropObj.transform.Find("Sprite").GetComponent<UISprite>().height = 68;
				dropObj.transform.Find("Sprite").GetComponent<UISprite>().spriteName = "GoldCoin";
				Vector3 vec = new Vector3(dropObj.transform.localPosition.x / 2f, dropObj.transform.localPosition.y + 240f, 0f);
				Vector3 vec2 = new Vector3(UnityEngine.Random.value * 80f, UnityEngine.Random.value * 80f, 0f);
				iTween.MoveTo(dropObj, iTween.Hash(new object[]
				{
					"position",
					vec,
					"time",
					0.2f,
					"easeType",
					iTween.EaseType.easeOutQuad,
					"delay",
					0.3f,
					"islocal",
					true
				}));
				iTween.MoveTo(dropObj, iTween.Hash(new object[]
				{
					"position",
					vec2,
					"time",
					0.2f,
					"easeType",
					iTween.EaseType.easeInQuad,
					"delay",
					0.5f,
					"islocal",
					true
				}));
				UIEventListener.Get(dropObj).onClick += this.DropObjFlyOut;
			}
		}
		// The 1 s pause lets the drops finish flying before everything is cleared.
		yield return new WaitForSeconds(1f);
		foreach (PetCard current in this.allPetCard)
		{
			if (current != null && current.petCard != null)
			{
				UnityEngine.Object.Destroy(current.petCard);
			}
		}
		// Only direct children of this object named DropBg(Clone) are removed. Destroy is deferred
		// to the end of the frame, so removing children while iterating the transform is allowed.
		foreach (Transform child in base.gameObject.transform)
		{
			if (child.gameObject.name == "DropBg(Clone)")
			{
				UnityEngine.Object.Destroy(child.gameObject);
			}
		}
		// Same completion message as PassFightButtonClick: ShowFightComplete during guide step 1,
		// AccountOpenController otherwise.
		if (MainPlayer.mainPlayer.guideStepCount == 1)
		{
			Globe.MainPanel.SendMessage("ShowFightComplete");
		}
		else
		{
			Globe.gameCore.SendMessage("AccountOpenController");
		}
		yield break;
	}
	/// <summary>
	/// Plays the attacker's side of a round. A nonzero buff_hp is shown first as a green number on
	/// the attacker. Then each conjure effect waits its delay, plays an attack sound, spawns at the
	/// attacker's dummy and refreshes the attacker's HP bar. Last, it shows the skill name: either
	/// as a full-screen effect with a background shake, or as a panel under the card, or not at all
	/// for skill 27010101.
	/// </summary>
	private IEnumerator StartConjureMagic(int _attackCount)
	{
		if (this.allBattleInfo[_attackCount].buff_hp != 0)
		{
			GameObject hpObj = (GameObject)UnityEngine.Object.Instantiate(Globe.allUiObject["HpLabel"]);
			hpObj.transform.parent = this.allPetCard[this.allBattleInfo[_attackCount].attack_Pos].petCard.transform;
			hpObj.transform.localPosition = new Vector3(0f, 0f, 0f);
			hpObj.transform.localScale = new Vector3(1f, 1f, 1f);
			hpObj.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
			hpObj.AddComponent<ChangeHpPos>();
			// This is the same green used for positive hurt_HP numbers in StartDamageMagic.
			hpObj.transform.GetChild(0).GetComponent<UILabel>().color = new Color(0.035f, 0.984f, 0.318f, 1f);
			hpObj.transform.GetChild(0).GetComponent<UILabel>().text = this.allBattleInfo[_attackCount].buff_hp.ToString();
			hpObj.transform.GetChild(0).GetComponent<TweenPosition>().enabled = true;
		}
		for (int i = 0; i < this.magic_data.ConjureAnimator.Effects.Count; i++)
		{
			// Delays add up, because each wait follows the previous spawn: delays of 0.1 and 0.2
			// spawn effects at 0.1 s and 0.3 s.
			yield return new WaitForSeconds(this.magic_data.ConjureAnimator.Effects[i].DelayTime);
			if (this.skill_data.SkillId == 27010101)
			{
				this.battleAudio.clip = Globe.AllBattleAudio["attack_0"];
			}
			else
			{
				// Random.Range with int arguments excludes the upper bound, so this picks one of
				// attack_1 to attack_5.
				this.battleAudio.clip = Globe.AllBattleAudio[this.skillSoundName[UnityEngine.Random.Range(0, this.skillSoundName.Count)]];
			}
			this.battleAudio.Play();
			// The effect spawns at the card's parent, which is its dummy anchor; its world
			// rotation is then zeroed and it is moved under Globe.FightPanel.
			this.magicConjure = (GameObject)UnityEngine.Object.Instantiate(Globe.allMagicObject[this.magic_data.ConjureAnimator.Effects[i].FileName], this.allPetCard[this.allBattleInfo[_attackCount].attack_Pos].petCard.transform.parent.position, this.allPetCard[this.allBattleInfo[_attackCount].attack_Pos].petCard.transform.parent.rotation);
			this.magicConjure.transform.eulerAngles = new Vector3(0f, 0f, 0f);
			this.magicConjure.AddComponent<setTime>();
			this.magicConjure.GetComponent<setTime>().life = this.magic_data.ConjureAnimator.Effects[i].LifeTime;
			// Refreshes the attacker's bar to attackCurrentHp out of maxHP on every conjure
			// effect; with no conjure effects, the bar is not refreshed here.
			this.allPetCard[this.allBattleInfo[_attackCount].attack_Pos].petCard.GetComponent<InitPetCardView>().HpChange(this.allBattleInfo[_attackCount].attackCurrentHp, this.allPetCard[this.allBattleInfo[_attackCount].attack_Pos].maxHP);
			this.magicConjure.transform.parent = Globe.FightPanel.transform;
		}
		if (this.skill_data.SkillId == 27010101)
		{
		}
		else
		{
			// The sixth character of the id string selects the display. For an id such as 1234567,
			// Substring(5, 1) is 6, so the background zooms from 3x and shakes for 0.5 s and the
			// prefab keyed by Icon1 is shown. An id shorter than six digits would throw
			// ArgumentOutOfRangeException.
			if (this.skill_data.SkillId.ToString().Substring(5, 1) == "6" || this.skill_data.SkillId.ToString().Substring(5, 1) == "7")
			{
				iTween.ScaleFrom(this.backGroundTexture.gameObject, iTween.Hash(new object[]
				{
					"x",
					3f,
					"y",
					3f,
					"z",
					3f,
					"time",
					0.5f
				}));
				iTween.PunchPosition(this.backGroundTexture.gameObject, iTween.Hash(new object[]
				{
					"x",
					1.5f,
					"y",
					1.5f,
					"z",
					1.5f,
					"time",
					0.5f
				}));
				GameObject skillNameObj = (GameObject)UnityEngine.Object.Instantiate(Globe.allMagicObject[this.skill_data.Icon1.ToString()]);
				skillNameObj.transform.parent = Globe.FightPanel.transform;
				skillNameObj.transform.localPosition = new Vector3(0f, 0f, 0f);
				skillNameObj.transform.localEulerAngles = new Vector3(-90f, 0f, 0f);
				skillNameObj.AddComponent<setTime>();
			}
			else
			{
				// Otherwise a SkillNamePanel is parented 72 units below the attacker, showing the
				// Icon1 sprite sized 207 by 65.
				GameObject skillNameObj = (GameObject)UnityEngine.Object.Instantiate(Globe.allUiObject["SkillNamePanel"]);
				skillNameObj.transform.parent = this.allPetCard[this.allBattleInfo[_attackCount].attack_Pos].petCard.transform;
				skillNameObj.transform.localPosition = new Vector3(0f, -72f, 0f);
				skillNameObj.transform.localScale = new Vector3(1f, 1f, 1f);
				skillNameObj.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
				skillNameObj.GetComponent<TweenPosition>().enabled = true;
				UISprite spriteTemp = skillNameObj.transform.Find("SkillNameIcon").GetComponent<UISprite>();
				spriteTemp.spriteName = this.skill_data.Icon1.ToString();
				spriteTemp.width = 207;
				spriteTemp.height = 65;
			}
		}
		yield break;
	}
	/// <summary>
	/// Spawns the doom effects that mark where the skill lands. TargetParam picks the rule: circle
	/// uses a whole-side anchor, fan a column anchor and arrow a row anchor, each decided by the
	/// first defender's standPos. Other skills spawn on the attacker for Cure and Attach, or on the
	/// first defender otherwise, with linear effects launched as a projectile. Each branch handles
	/// only certain effect types; the others are skipped without waiting their delay.
	/// </summary>
	private IEnumerator StartDoomMagic(int _attackCount)
	{
		if (this.skill_data.TargetParam is _BaseConfig.MwEffectTargetCircle)
		{
			for (int i = 0; i < this.magic_data.DoomAnimator.Effects.Count; i++)
			{
				if (this.magic_data.DoomAnimator.Effects[i] is _BaseConfig.MagicEffect_Target)
				{
					yield return new WaitForSeconds(this.magic_data.DoomAnimator.Effects[i].DelayTime);
					// Only defender_Pos[0] decides placement, even when several defenders are hit.
					// standPos 0-5 uses groupleft and 6-11 uses groupright.
					if (this.allPetCard[this.allBattleInfo[_attackCount].defender_Pos[0]].standPos < 6)
					{
						this.magicDoom = (GameObject)UnityEngine.Object.Instantiate(Globe.allMagicObject[this.magic_data.DoomAnimator.Effects[i].FileName], this.dummys["groupleft"].position, this.dummys["groupleft"].rotation);
						this.magicDoom.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
						this.magicDoom.AddComponent<setTime>();
						this.magicDoom.GetComponent<setTime>().life = this.magic_data.DoomAnimator.Effects[i].LifeTime;
						this.magicDoom.transform.parent = Globe.FightPanel.transform;
					}
					else
					{
						this.magicDoom = (GameObject)UnityEngine.Object.Instantiate(Globe.allMagicObject[this.magic_data.DoomAnimator.Effects[i].FileName], this.dummys["groupright"].position, this.dummys["groupright"].rotation);
						this.magicDoom.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
						this.magicDoom.AddComponent<setTime>();
						this.magicDoom.GetComponent<setTime>().life = this.magic_data.DoomAnimator.Effects[i].LifeTime;
						this.magicDoom.transform.parent = Globe.FightPanel.transform;
					}
				}
			}
		}
		else
		{
			if (this.skill_data.TargetParam is _BaseConfig.MwEffectTargetFan)
			{
				for (int i = 0; i < this.magic_data.DoomAnimator.Effects.Count; i++)
				{
					if (this.magic_data.DoomAnimator.Effects[i] is _BaseConfig.MagicEffect_Target)
					{
						yield return new WaitForSeconds(this.magic_data.DoomAnimator.Effects[i].DelayTime);
						// Fan placement works by column: standPos 6 or 9 uses magicright1, 7 or 10
						// uses magicright2, and 8 or 11 uses magicright3. The pairs 0/3, 1/4 and
						// 2/5 use the three matching left anchors.
						if (this.allPetCard[this.allBattleInfo[_attackCount].defender_Pos[0]].standPos == 6 || this.allPetCard[this.allBattleInfo[_attackCount].defender_Pos[0]].standPos == 9)
						{
							this.magicDoom = (GameObject)UnityEngine.Object.Instantiate(Globe.allMagicObject[this.magic_data.DoomAnimator.Effects[i].FileName], this.dummys["magicright1"].position, this.dummys["magicright1"].rotation);
							this.magicDoom.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
							this.magicDoom.AddComponent<setTime>();
							this.magicDoom.GetComponent<setTime>().life = this.magic_data.DoomAnimator.Effects[i].LifeTime;
							this.magicDoom.transform.parent = Globe.FightPanel.transform;
						}
						else
						{
							if (this.allPetCard[this.allBattleInfo[_attackCount].defender_Pos[0]].standPos == 7 || this.allPetCard[this.allBattleInfo[_attackCount].defender_Pos[0]].standPos == 10)
							{
								this.magicDoom = (GameObject)UnityEngine.Object.Instantiate(Globe.allMagicObject[this.magic_data.DoomAnimator.Effects[i].FileName], this.dummys["magicright2"].position, this.dummys["magicright2"].rotation);
								this.magicDoom.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
								this.magicDoom.AddComponent<setTime>();
								this.magicDoom.GetComponent<setTime>().life = this.magic_data.DoomAnimator.Effects[i].LifeTime;
								this.magicDoom.transform.parent = Globe.FightPanel.transform;
							}
							else
							{
								if (this.allPetCard[this.allBattleInfo[_attackCount].defender_Pos[0]].standPos == 8 || this.allPetCard[this.allBattleInfo[_attackCount].defender_Pos[0]].standPos == 11)
								{
									this.magicDoom = (GameObject)UnityEngine.Object.Instantiate(Globe.allMagicObject[this.magic_data.DoomAnimator.Effects[i].FileName], this.dummys["magicright3"].position, this.dummys["magicright3"].rotation);
									this.magicDoom.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
									this.magicDoom.AddComponent<setTime>();
									this.magicDoom.GetComponent<setTime>().life = this.magic_data.DoomAnimator.Effects[i].LifeTime;
									this.magicDoom.transform.parent = Globe.FightPanel.transform;
								}
								else
								{
									if (this.allPetCard[this.allBattleInfo[_attackCount].defender_Pos[0]].standPos == 0 || this.allPetCard[this.allBattleInfo[_attackCount].defender_Pos[0]].standPos == 3)
									{
										this.magicDoom = (GameObject)UnityEngine.Object.Instantiate(Globe.allMagicObject[this.magic_data.DoomAnimator.Effects[i].FileName], this.dummys["magicleft1"].position, this.dummys["magicleft1"].rotation);
										// Left-side fan effects get a world z rotation of 180, a
										// half turn, whereas right-side ones keep zero local
										// rotation.
										this.magicDoom.transform.eulerAngles = new Vector3(0f, 0f, 180f);
										this.magicDoom.AddComponent<setTime>();
										this.magicDoom.GetComponent<setTime>().life = this.magic_data.DoomAnimator.Effects[i].LifeTime;
										this.magicDoom.transform.parent = Globe.FightPanel.transform;
									}
									else
									{
										if (this.allPetCard[this.allBattleInfo[_attackCount].defender_Pos[0]].standPos == 1 || this.allPetCard[this.allBattleInfo[_attackCount].defender_Pos[0]].standPos == 4)
										{
											this.magicDoom = (GameObject)UnityEngine.Object.Instantiate(Globe.allMagicObject[this.magic_data.DoomAnimator.Effects[i].FileName], this.dummys["magicleft2"].position, this.dummys["magicleft2"].rotation);
											this.magicDoom.transform.eulerAngles = new Vector3(0f, 0f, 180f);
											this.magicDoom.AddComponent<setTime>();
											this.magicDoom.GetComponent<setTime>().life = this.magic_data.DoomAnimator.Effects[i].LifeTime;
											this.magicDoom.transform.parent = Globe.FightPanel.transform;
										}
										else
										{
											if (this.allPetCard[this.allBattleInfo[_attackCount].defender_Pos[0]].standPos == 2 || this.allPetCard[this.allBattleInfo[_attackCount].defender_Pos[0]].standPos == 5)
											{
												this.magicDoom = (GameObject)UnityEngine.Object.Instantiate(Globe.allMagicObject[this.magic_data.DoomAnimator.Effects[i].FileName], this.dummys["magicleft3"].position, this.dummys["magicleft3"].rotation);
												this.magicDoom.transform.eulerAngles = new Vector3(0f, 0f, 180f);
												this.magicDoom.AddComponent<setTime>();
												this.magicDoom.GetComponent<setTime>().life = this.magic_data.DoomAnimator.Effects[i].LifeTime;
												this.magicDoom.transform.parent = Globe.FightPanel.transform;
											}
										}
									}
								}
							}
						}
					}
				}
			}
			else
			{
				if (this.skill_data.TargetParam is _BaseConfig.MwEffectTargetArrow)
				{
					for (int i = 0; i < this.magic_data.DoomAnimator.Effects.Count; i++)
					{
						if (this.magic_data.DoomAnimator.Effects[i] is _BaseConfig.MagicEffect_Target)
						{
							yield return new WaitForSeconds(this.magic_data.DoomAnimator.Effects[i].DelayTime);
							// Arrow placement works by rows of three: standPos 0-2 uses
							// magicleft4, 3-5 uses magicleft5, 6-8 uses magicright4 and 9-11 uses
							// magicright5.
							if (this.allPetCard[this.allBattleInfo[_attackCount].defender_Pos[0]].standPos == 0 || this.allPetCard[this.allBattleInfo[_attackCount].defender_Pos[0]].standPos == 1 || this.allPetCard[this.allBattleInfo[_attackCount].defender_Pos[0]].standPos == 2)
							{
								this.magicDoom = (GameObject)UnityEngine.Object.Instantiate(Globe.allMagicObject[this.magic_data.DoomAnimator.Effects[i].FileName], this.dummys["magicleft4"].position, this.dummys["magicleft4"].rotation);
								this.magicDoom.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
								this.magicDoom.AddComponent<setTime>();
								this.magicDoom.GetComponent<setTime>().life = this.magic_data.DoomAnimator.Effects[i].LifeTime;
								this.magicDoom.transform.parent = Globe.FightPanel.transform;
							}
							else
							{
								if (this.allPetCard[this.allBattleInfo[_attackCount].defender_Pos[0]].standPos == 3 || this.allPetCard[this.allBattleInfo[_attackCount].defender_Pos[0]].standPos == 4 || this.allPetCard[this.allBattleInfo[_attackCount].defender_Pos[0]].standPos == 5)
								{
									this.magicDoom = (GameObject)UnityEngine.Object.Instantiate(Globe.allMagicObject[this.magic_data.DoomAnimator.Effects[i].FileName], this.dummys["magicleft5"].position, this.dummys["magicleft5"].rotation);
									this.magicDoom.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
									this.magicDoom.AddComponent<setTime>();
									this.magicDoom.GetComponent<setTime>().life = this.magic_data.DoomAnimator.Effects[i].LifeTime;
									this.magicDoom.transform.parent = Globe.FightPanel.transform;
								}
								else
								{
									if (this.allPetCard[this.allBattleInfo[_attackCount].defender_Pos[0]].standPos == 6 || this.allPetCard[this.allBattleInfo[_attackCount].defender_Pos[0]].standPos == 7 || this.allPetCard[this.allBattleInfo[_attackCount].defender_Pos[0]].standPos == 8)
									{
										this.magicDoom = (GameObject)UnityEngine.Object.Instantiate(Globe.allMagicObject[this.magic_data.DoomAnimator.Effects[i].FileName], this.dummys["magicright4"].position, this.dummys["magicright4"].rotation);
										this.magicDoom.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
										this.magicDoom.AddComponent<setTime>();
										this.magicDoom.GetComponent<setTime>().life = this.magic_data.DoomAnimator.Effects[i].LifeTime;
										this.magicDoom.transform.parent = Globe.FightPanel.transform;
									}
									else
									{
										if (this.allPetCard[this.allBattleInfo[_attackCount].defender_Pos[0]].standPos == 9 || this.allPetCard[this.allBattleInfo[_attackCount].defender_Pos[0]].standPos == 10 || this.allPetCard[this.allBattleInfo[_attackCount].defender_Pos[0]].standPos == 11)
										{
											this.magicDoom = (GameObject)UnityEngine.Object.Instantiate(Globe.allMagicObject[this.magic_data.DoomAnimator.Effects[i].FileName], this.dummys["magicright5"].position, this.dummys["magicright5"].rotation);
											this.magicDoom.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
											this.magicDoom.AddComponent<setTime>();
											this.magicDoom.GetComponent<setTime>().life = this.magic_data.DoomAnimator.Effects[i].LifeTime;
											this.magicDoom.transform.parent = Globe.FightPanel.transform;
										}
									}
								}
							}
						}
					}
				}
				else
				{
					// Cure and Attach skills spawn both Target and Attach effects on the
					// attacker's anchor rather than on a defender.
					if (this.skill_data.UsageType == eUsageType.Cure || this.skill_data.UsageType == eUsageType.Attach)
					{
						for (int i = 0; i < this.magic_data.DoomAnimator.Effects.Count; i++)
						{
							if (this.magic_data.DoomAnimator.Effects[i] is _BaseConfig.MagicEffect_Target)
							{
								yield return new WaitForSeconds(this.magic_data.DoomAnimator.Effects[i].DelayTime);
								this.magicDoom = (GameObject)UnityEngine.Object.Instantiate(Globe.allMagicObject[this.magic_data.DoomAnimator.Effects[i].FileName], this.allPetCard[this.allBattleInfo[_attackCount].attack_Pos].petCard.transform.parent.position, this.allPetCard[this.allBattleInfo[_attackCount].attack_Pos].petCard.transform.parent.rotation);
								this.magicDoom.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
								this.magicDoom.AddComponent<setTime>();
								this.magicDoom.GetComponent<setTime>().life = this.magic_data.DoomAnimator.Effects[i].LifeTime;
								this.magicDoom.transform.parent = Globe.FightPanel.transform;
							}
							else
							{
								if (this.magic_data.DoomAnimator.Effects[i] is _BaseConfig.MagicEffect_Attach)
								{
									yield return new WaitForSeconds(this.magic_data.DoomAnimator.Effects[i].DelayTime);
									this.magicDoom = (GameObject)UnityEngine.Object.Instantiate(Globe.allMagicObject[this.magic_data.DoomAnimator.Effects[i].FileName], this.allPetCard[this.allBattleInfo[_attackCount].attack_Pos].petCard.transform.parent.position, this.allPetCard[this.allBattleInfo[_attackCount].attack_Pos].petCard.transform.parent.rotation);
									this.magicDoom.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
									this.magicDoom.AddComponent<setTime>();
									this.magicDoom.GetComponent<setTime>().life = this.magic_data.DoomAnimator.Effects[i].LifeTime;
									this.magicDoom.transform.parent = Globe.FightPanel.transform;
								}
							}
						}
					}
					else
					{
						for (int i = 0; i < this.magic_data.DoomAnimator.Effects.Count; i++)
						{
							// Damaging skills put Target effects on the first defender's anchor.
							if (this.magic_data.DoomAnimator.Effects[i] is _BaseConfig.MagicEffect_Target)
							{
								yield return new WaitForSeconds(this.magic_data.DoomAnimator.Effects[i].DelayTime);
								this.magicDoom = (GameObject)UnityEngine.Object.Instantiate(Globe.allMagicObject[this.magic_data.DoomAnimator.Effects[i].FileName], this.allPetCard[this.allBattleInfo[_attackCount].defender_Pos[0]].petCard.transform.parent.position, this.allPetCard[this.allBattleInfo[_attackCount].defender_Pos[0]].petCard.transform.parent.rotation);
								this.magicDoom.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
								this.magicDoom.AddComponent<setTime>();
								this.magicDoom.GetComponent<setTime>().life = this.magic_data.DoomAnimator.Effects[i].LifeTime;
								this.magicDoom.transform.parent = Globe.FightPanel.transform;
							}
							else
							{
								if (this.magic_data.DoomAnimator.Effects[i] is _BaseConfig.MagicEffect_Linearity)
								{
									yield return new WaitForSeconds(this.magic_data.DoomAnimator.Effects[i].DelayTime);
									// A linear effect starts at the attacker's anchor and is
									// pointed at the first defender's anchor with LookAt. Setting
									// isFly hands it to Update, which drives it forward every
									// frame.
									this.magicFly = (GameObject)UnityEngine.Object.Instantiate(Globe.allMagicObject[this.magic_data.DoomAnimator.Effects[i].FileName], this.allPetCard[this.allBattleInfo[_attackCount].attack_Pos].petCard.transform.parent.position, this.allPetCard[this.allBattleInfo[_attackCount].attack_Pos].petCard.transform.parent.rotation);
									this.magicFly.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
									// If the first defender's card is already destroyed, LookAt is
									// skipped and the projectile keeps the zero rotation set
									// above.
									if (this.allPetCard[this.allBattleInfo[_attackCount].defender_Pos[0]].petCard != null)
									{
										this.magicFly.transform.LookAt(this.allPetCard[this.allBattleInfo[_attackCount].defender_Pos[0]].petCard.transform.parent.position);
									}
									this.isFly = true;
									this.magicFly.AddComponent<setTime>();
									this.magicFly.GetComponent<setTime>().DestoryMagic(0.2f);
									this.magicFly.transform.parent = Globe.FightPanel.transform;
								}
								else
								{
									if (this.magic_data.DoomAnimator.Effects[i] is _BaseConfig.MagicEffect_Attach)
									{
										yield return new WaitForSeconds(this.magic_data.DoomAnimator.Effects[i].DelayTime);
										// On damaging skills, Attach effects sit on the first
										// defender just like Target effects.
										this.magicDoom = (GameObject)UnityEngine.Object.Instantiate(Globe.allMagicObject[this.magic_data.DoomAnimator.Effects[i].FileName], this.allPetCard[this.allBattleInfo[_attackCount].defender_Pos[0]].petCard.transform.parent.position, this.allPetCard[this.allBattleInfo[_attackCount].defender_Pos[0]].petCard.transform.parent.rotation);
										this.magicDoom.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
										this.magicDoom.AddComponent<setTime>();
										this.magicDoom.GetComponent<setTime>().life = this.magic_data.DoomAnimator.Effects[i].LifeTime;
										this.magicDoom.transform.parent = Globe.FightPanel.transform;
									}
								}
							}
						}
					}
				}
			}
		}
		yield break;
	}
	/// <summary>
	/// Plays the defenders' side of a round. It plays a hit or heal sound at once, then spawns each
	/// damage effect on every defender after its delay, then updates buff icons and shows a
	/// floating number per defender, setting its HP bar to currentHP over maxHP. isHit, isCrit,
	/// hurt_HP, dead and currentHP all run parallel to defender_Pos, and defenderEffect runs
	/// parallel to effect_pos.
	/// </summary>
	private IEnumerator StartDamageMagic(int _attackCount)
	{
		// Only the first target decides the sound: a hit with hurt_HP of 0 or more plays cure,
		// anything else plays one of damage_1 to damage_3. For example, hurt_HP[0] = 50 on a hit
		// plays cure, while -30 plays a damage sound.
		if (this.allBattleInfo[_attackCount].isHit[0] == 1 && this.allBattleInfo[_attackCount].hurt_HP[0] >= 0)
		{
			this.damageAudio.clip = Globe.AllBattleAudio["cure"];
		}
		else
		{
			this.damageAudio.clip = Globe.AllBattleAudio[this.damageSoundName[UnityEngine.Random.Range(0, this.damageSoundName.Count)]];
		}
		this.damageAudio.Play();
		for (int i = 0; i < this.magic_data.DamageAnimator.Effects.Count; i++)
		{
			// Each damage effect waits its own delay after the previous one and is then spawned on
			// every defender's anchor at once.
			yield return new WaitForSeconds(this.magic_data.DamageAnimator.Effects[i].DelayTime);
			for (int j = 0; j < this.allBattleInfo[_attackCount].defender_Pos.Count; j++)
			{
				this.magicDamage = (GameObject)UnityEngine.Object.Instantiate(Globe.allMagicObject[this.magic_data.DamageAnimator.Effects[i].FileName], this.allPetCard[this.allBattleInfo[_attackCount].defender_Pos[j]].petCard.transform.parent.position, this.allPetCard[this.allBattleInfo[_attackCount].defender_Pos[j]].petCard.transform.parent.rotation);
				this.magicDamage.transform.eulerAngles = new Vector3(0f, 0f, 0f);
				this.magicDamage.AddComponent<setTime>();
				this.magicDamage.GetComponent<setTime>().life = this.magic_data.DamageAnimator.Effects[i].LifeTime;
				this.magicDamage.transform.parent = Globe.FightPanel.transform;
			}
		}
		// For each slot in effect_pos, the effect ids in defenderEffect[i] are turned into icon
		// names through GameData.DictEffectTemplate, and the slot's whole buff icon set is
		// replaced.
		for (int i = 0; i < this.allBattleInfo[_attackCount].effect_pos.Count; i++)
		{
			List<int> buffIdBuffer = this.allBattleInfo[_attackCount].defenderEffect[i]._list;
			List<string> defenderAllBuffIConName = new List<string>();
			foreach (int temp in buffIdBuffer)
			{
				defenderAllBuffIConName.Add(GameData.DictEffectTemplate[temp].EffectIcon.ToString());
			}
			this.allPetCard[this.allBattleInfo[_attackCount].effect_pos[i]].petCard.GetComponent<InitPetCardView>().ChangeBuffIcon(defenderAllBuffIConName);
		}
		// The numbers appear only after all damage effect delays have passed, because this loop
		// follows them in the same coroutine.
		for (int j = 0; j < this.allBattleInfo[_attackCount].defender_Pos.Count; j++)
		{
			GameObject hpObj = (GameObject)UnityEngine.Object.Instantiate(Globe.allUiObject["HpLabel"]);
			hpObj.AddComponent<ChangeHpPos>();
			hpObj.transform.parent = this.allPetCard[this.allBattleInfo[_attackCount].defender_Pos[j]].petCard.transform;
			hpObj.transform.localPosition = new Vector3(0f, 0f, 0f);
			hpObj.transform.localScale = new Vector3(1f, 1f, 1f);
			hpObj.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
			hpObj.transform.GetChild(0).GetComponent<TweenPosition>().enabled = true;
			// Label colour: a crit is yellow whatever its sign, a plain hit is green when hurt_HP
			// is positive and red otherwise, and a miss is white with the text miss. For example,
			// hurt_HP -120 shows a red -120 and 50 shows a green 50, while a hit of 0 leaves the
			// text unset.
			if (this.allBattleInfo[_attackCount].isHit[j] == 1)
			{
				if (this.allBattleInfo[_attackCount].isCrit[j] == 1)
				{
					hpObj.transform.GetChild(0).GetComponent<UILabel>().color = Color.yellow;
				}
				else
				{
					if (this.allBattleInfo[_attackCount].hurt_HP[j] > 0)
					{
						hpObj.transform.GetChild(0).GetComponent<UILabel>().color = new Color(0.035f, 0.984f, 0.318f, 1f);
					}
					else
					{
						hpObj.transform.GetChild(0).GetComponent<UILabel>().color = Color.red;
					}
				}
				if (this.allBattleInfo[_attackCount].hurt_HP[j] != 0)
				{
					hpObj.transform.GetChild(0).GetComponent<UILabel>().text = this.allBattleInfo[_attackCount].hurt_HP[j].ToString();
				}
			}
			else
			{
				hpObj.transform.GetChild(0).GetComponent<UILabel>().color = Color.white;
				hpObj.transform.GetChild(0).GetComponent<UILabel>().text = "miss";
			}
			// The bar is set for every defender, misses included, from currentHP and the slot's
			// maxHP.
			this.allPetCard[this.allBattleInfo[_attackCount].defender_Pos[j]].petCard.GetComponent<InitPetCardView>().HpChange(this.allBattleInfo[_attackCount].currentHP[j], this.allPetCard[this.allBattleInfo[_attackCount].defender_Pos[j]].maxHP);
		}
		yield break;
	}
	/// <summary>
	/// Builds one card's UI 0.3 s after its spawn effect. It instantiates the PetCard prefab, fills
	/// it from the PetCard data, stores it on item.petCard, anchors it at the dummy and starts a
	/// small vertical TweenPosition. Then it adds a marker effect: during guide step 1 every card
	/// gets one of T220050 to T220054 by id; otherwise, in non-Reward battles, only ids matching a
	/// pattern get T220054.
	/// </summary>
	private IEnumerator PlayBornMagic(Transform _transform, PetCard item)
	{
		yield return new WaitForSeconds(0.3f);
		item.petCard = (GameObject)UnityEngine.Object.Instantiate(Globe.allUiObject["PetCard"]);
		item.petCard.GetComponent<InitPetCardView>().InitPetCard(item.name, item.quality, item.property, item.petModel, item.grade, item.levle);
		// Adds standPos to the panel depth so each of the twelve positions draws at a different
		// depth; for example, standPos 7 sits 7 above the prefab's own depth.
		item.petCard.GetComponent<UIPanel>().depth += item.standPos;
		item.petCard.transform.parent = _transform;
		item.petCard.transform.localScale = new Vector3(1f, 1f, 1f);
		item.petCard.transform.localPosition = new Vector3(0f, 0f, 0f);
		item.petCard.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
		// The tween runs from the anchor to 4 units above it and starts after 0.1 times an int
		// from Random.Range(1, 10), that is 0.1 to 0.9 s, so the cards do not move in step.
		// Play_Fight and TweenPosEnable switch this component off and on around iTween moves.
		item.petCard.GetComponent<TweenPosition>().from = item.petCard.transform.localPosition;
		item.petCard.GetComponent<TweenPosition>().to = new Vector3(item.petCard.transform.localPosition.x, item.petCard.transform.localPosition.y + 4f, item.petCard.transform.localPosition.z);
		item.petCard.GetComponent<TweenPosition>().delay = 0.1f * UnityEngine.Random.Range(1, 10);
		item.petCard.GetComponent<TweenPosition>().enabled = true;
		if (MainPlayer.mainPlayer.guideStepCount == 1)
		{
			// Guide cards 3010101 to 3010104 get T220050 to T220053 in turn; any other card in the
			// guide fight gets T220054.
			if (item.id == 3010101)
			{
				GameObject effect = (GameObject)UnityEngine.Object.Instantiate(Globe.allMagicObject["T220050"], item.petCard.transform.position, item.petCard.transform.rotation);
				effect.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
				effect.transform.parent = item.petCard.transform;
				// Each marker sits at local (-1.92, 0.24, 0) on the card, scaled 390 by 360 by
				// 360.
				effect.transform.localPosition = new Vector3(-1.92f, 0.24f, 0f);
				effect.transform.localScale = new Vector3(390f, 360f, 360f);
			}
			else
			{
				if (item.id == 3010102)
				{
					GameObject effect = (GameObject)UnityEngine.Object.Instantiate(Globe.allMagicObject["T220051"], item.petCard.transform.position, item.petCard.transform.rotation);
					effect.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
					effect.transform.parent = item.petCard.transform;
					effect.transform.localPosition = new Vector3(-1.92f, 0.24f, 0f);
					effect.transform.localScale = new Vector3(390f, 360f, 360f);
				}
				else
				{
					if (item.id == 3010103)
					{
						GameObject effect = (GameObject)UnityEngine.Object.Instantiate(Globe.allMagicObject["T220052"], item.petCard.transform.position, item.petCard.transform.rotation);
						effect.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
						effect.transform.parent = item.petCard.transform;
						effect.transform.localPosition = new Vector3(-1.92f, 0.24f, 0f);
						effect.transform.localScale = new Vector3(390f, 360f, 360f);
					}
					else
					{
						if (item.id == 3010104)
						{
							GameObject effect = (GameObject)UnityEngine.Object.Instantiate(Globe.allMagicObject["T220053"], item.petCard.transform.position, item.petCard.transform.rotation);
							effect.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
							effect.transform.parent = item.petCard.transform;
							effect.transform.localPosition = new Vector3(-1.92f, 0.24f, 0f);
							effect.transform.localScale = new Vector3(390f, 360f, 360f);
						}
						else
						{
							GameObject effect = (GameObject)UnityEngine.Object.Instantiate(Globe.allMagicObject["T220054"], item.petCard.transform.position, item.petCard.transform.rotation);
							effect.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
							effect.transform.parent = item.petCard.transform;
							effect.transform.localPosition = new Vector3(-1.92f, 0.24f, 0f);
							effect.transform.localScale = new Vector3(390f, 360f, 360f);
						}
					}
				}
			}
		}
		else
		{
			if (MainPlayer.mainPlayer.currentBattleType != battleType.Reward)
			{
				// The id must have 7 digits, start with 10 and end in 4. For example, 1012344 gets
				// the effect, while 1012343 and 101234 do not.
				if (item.id.ToString().Length == 7 && item.id.ToString().Substring(0, 2) == "10" && item.id.ToString().Substring(item.id.ToString().Length - 1, 1) == "4")
				{
					GameObject effect = (GameObject)UnityEngine.Object.Instantiate(Globe.allMagicObject["T220054"], item.petCard.transform.position, item.petCard.transform.rotation);
					effect.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
					effect.transform.parent = item.petCard.transform;
					effect.transform.localPosition = new Vector3(-1.92f, 0.24f, 0f);
					effect.transform.localScale = new Vector3(390f, 360f, 360f);
				}
			}
		}
		yield break;
	}
	/// <summary>
	/// Plays a death effect 0.5 s after a card is knocked out, at the position captured before the
	/// card was destroyed, and may drop loot. Drops happen only in Adventure battles and only for
	/// slots 6-11. Half the deaths roll a drop, which is then a chest or a coin with even odds,
	/// subject to the caps.
	/// </summary>
	private IEnumerator PlayDieAwayMagic(Vector3 _vector, Quaternion _quaternion, int _standPos)
	{
		yield return new WaitForSeconds(0.5f);
		GameObject magicDieAway = (GameObject)UnityEngine.Object.Instantiate(Globe.allMagicObject["T210002"], _vector, _quaternion);
		magicDieAway.AddComponent<setTime>();
		magicDieAway.GetComponent<setTime>().life = 0.3f;
		magicDieAway.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
		magicDieAway.transform.parent = base.gameObject.transform;
		// Together the two rolls give each enemy death a 25% chance of a chest and a 25% chance of
		// a coin. When one kind is capped, nothing drops; the roll does not move over to the other
		// kind.
		if (MainPlayer.mainPlayer.currentBattleType == battleType.Adventure && _standPos > 5 && UnityEngine.Random.value <= 0.5f)
		{
			float randomTemp = UnityEngine.Random.value;
			if (randomTemp < 0.5f)
			{
				// Chests stop at itemAndCount.Count; after a win, PlayOver spawns any that are
				// still missing.
				if (this.dropBoxCount < MainPlayer.mainPlayer.accountInfo.itemAndCount.Count)
				{
					// A chest is parented to this object, so PlayOver can find and destroy it by
					// name.
					GameObject dropObj = (GameObject)UnityEngine.Object.Instantiate(this.dropIntanceObj, _vector, _quaternion);
					dropObj.transform.parent = base.gameObject.transform;
					dropObj.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
					dropObj.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
					dropObj.GetComponent<UISprite>().color = Color.white;
					dropObj.transform.Find("Sprite").GetComponent<UISprite>().width = 90;
					dropObj.transform.Find("Sprite").GetComponent<UISprite>().height = 90;
					dropObj.transform.Find("Sprite").GetComponent<UISprite>().spriteName = "ChestsShut";
					// The hop target is computed from the local position after parenting: half its
					// x and 240 units higher, then a random point with x and y in 0-80, with the
					// two moves chained by the 0.3 s and 0.5 s delays.
					Vector3 vec = new Vector3(dropObj.transform.localPosition.x / 2f, dropObj.transform.localPosition.y + 240f, 0f);
					Vector3 vec2 = new Vector3(UnityEngine.Random.value * 80f, UnityEngine.Random.value * 80f, 0f);
					iTween.MoveTo(dropObj, iTween.Hash(new object[]
					{
						"position",
						vec,
						"time",
						0.2f,
						"easeType",
						iTween.EaseType.easeOutQuad,
						"delay",
						0.3f,
						"islocal",
						true
					}));
					iTween.MoveTo(dropObj, iTween.Hash(new object[]
					{
						"position",
						vec2,
						"time",
						0.2f,
						"easeType",
						iTween.EaseType.easeInQuad,
						"delay",
						0.5f,
						"islocal",
						true
					}));
					this.dropBoxCount++;
					UIEventListener.Get(dropObj).onClick += this.DropObjFlyOut;
				}
			}
			else
			{
				// At most 4 coins are dropped during the fight.
				if (this.dropGoldCount < 4)
				{
					GameObject dropObj = (GameObject)UnityEngine.Object.Instantiate(this.dropIntanceObj, _vector, _quaternion);
					// Unlike chests, coins are parented to Globe.FightPanel.
					dropObj.transform.parent = Globe.FightPanel.transform;
					dropObj.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
					dropObj.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
					dropObj.GetComponent<UISprite>().color = Color.white;
					dropObj.transform.Find("Sprite").GetComponent<UISprite>().width = 68;
					dropObj.transform.Find("Sprite").GetComponent<UISprite>().height = 68;
					dropObj.transform.Find("Sprite").GetComponent<UISprite>().spriteName = "GoldCoin";
					Vector3 vec = new Vector3(dropObj.transform.localPosition.x / 2f, dropObj.transform.localPosition.y + 240f, 0f);
					Vector3 vec2 = new Vector3(UnityEngine.Random.value * 80f, UnityEngine.Random.value * 80f, 0f);
					iTween.MoveTo(dropObj, iTween.Hash(new object[]
					{
						"position",
						vec,
						"time",
						0.2f,
						"easeType",
						iTween.EaseType.easeOutQuad,
						"delay",
						0.3f,
						"islocal",
						true
					}));
					iTween.MoveTo(dropObj, iTween.Hash(new object[]
					{
						"position",
						vec2,
						"time",
						0.2f,
						"easeType",
						iTween.EaseType.easeInQuad,
						"delay",
						0.5f,
						"islocal",
						true
					}));
					this.dropGoldCount++;
					UIEventListener.Get(dropObj).onClick += this.DropObjFlyOut;
				}
			}
		}
		yield break;
	}
	/// <summary>
	/// Click handler for drops: slides the clicked object 600 units up in local space over 0.2 s.
	/// The object is not destroyed here; PlayOver destroys the drops under this object when the
	/// battle ends.
	/// </summary>
	private void DropObjFlyOut(GameObject go)
	{
		iTween.MoveTo(go, iTween.Hash(new object[]
		{
			"position",
			new Vector3(go.transform.localPosition.x, go.transform.localPosition.y + 600f, 0f),
			"time",
			0.2f,
			"easeType",
			iTween.EaseType.easeInQuad,
			"delay",
			0f,
			"islocal",
			true
		}));
	}
	/// <summary>
	/// Moves the current projectile. While isFly is set and magicFly exists, it moves 8 units per
	/// second along its forward axis until it is within 0.2 units of the first defender of the
	/// record at attackCount. deltaTime is scaled, so the projectile speeds up with the battle
	/// speed.
	/// </summary>
	private void Update()
	{
		// The target is looked up from attackCount each frame, so once a round's increment
		// happens, the projectile measures against the next record's first defender.
		if (this.isFly && this.magicFly != null && Vector3.Distance(this.magicFly.transform.position, this.allPetCard[this.allBattleInfo[this.attackCount].defender_Pos[0]].petCard.transform.position) > 0.2f)
		{
			this.magicFly.transform.Translate(Vector3.forward * 8f * UnityEngine.Time.deltaTime);
		}
	}
}
