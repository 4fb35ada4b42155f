/*
 * Static holder used by the controllers and views for settings, scene-object and panel references,
 * name-keyed resource caches and a few helpers. Fields start null or empty and are filled at
 * runtime. GameController.Awake sets gameCore, UICamera, LoadingPanel, tipsPanel and
 * BackGroundAudio, and the loading helpers below depend on LoadingPanel being set.
 * StringEncryption produces the hashed form the controllers use when comparing server return
 * codes.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// 全局对象和公共方法
/// </summary>
public class Globe
{
	#region 设置
	/// <summary>
	/// 服务器地址 (默认本机)
	/// </summary>
	public static string serverIP = "http://127.0.0.1:8080/";

	/// <summary>
	/// 资源包路径
	/// </summary>
	public static string filePath
	{
		get { return "file://" + Application.streamingAssetsPath + "/"; }
	}
	#endregion

	#region 场景对象
	public static GameObject gameCore;
	public static GameObject UICamera;
	public static GameObject tipsPanel;
	public static AudioSource BackGroundAudio;
	public static GuideView guide_View;
	public static GameObject SignMagic;
	#endregion

	#region 界面
	/// <summary>
	/// Panel references stay null until assigned. The controllers test MainPanel, CreatCharPanel
	/// and MyUnionPanel for null before some sends, but most panels are messaged without a check.
	/// </summary>
	public static GameObject AccountPanel;
	public static GameObject AcitvePanel;
	public static GameObject ActivityGuidePanel;
	public static GameObject AdventureDesPanel;
	public static GameObject AdventurePanel;
	public static GameObject ArenaPanel;
	public static GameObject BagPanel;
	public static GameObject BaseWarBattlePanel;
	public static GameObject BaseWarSelectPanel;
	public static GameObject BoxPanel;
	public static GameObject CharLevelUpPanel;
	public static GameObject CreatCharPanel;
	public static GameObject DiggingsPanel;
	public static GameObject EmBattlePanel;
	public static GameObject EmailPanel;
	public static GameObject ExpeditionPanel;
	public static GameObject ExpeditionSelectBossPanel;
	public static GameObject FestivalActivityPanel;
	public static GameObject FightPanel;
	public static GameObject GetNewPetPanel;
	public static GameObject GuidePanel;
	public static GameObject JoinUnionPanel;
	public static GameObject LoadingPanel;
	public static GameObject MainPanel;
	public static GameObject MallPanel;
	public static GameObject MyUnionPanel;
	public static GameObject PetBagPanel;
	public static GameObject PlundSuccess;
	public static GameObject RewardPanel;
	public static GameObject RoleBaseInfoPanel;
	public static GameObject SectionTestPanel;
	public static GameObject ShopPanel;
	public static GameObject SignPanel;
	public static GameObject SmeltingPanel;
	public static GameObject SparShopPanel;
	public static GameObject TaskPanel;
	public static GameObject UnionBuildPanel;
	public static GameObject UnionShopPanel;
	public static GameObject VipDesPanel;
	#endregion

	#region 资源缓存
	/// <summary>
	/// Caches keyed by resource name. The login controller instantiates allUiObject["MainPanel"],
	/// so that key must be present by then.
	/// </summary>
	public static Dictionary<string, GameObject> allUiObject = new Dictionary<string, GameObject>();
	public static Dictionary<string, GameObject> allMagicObject = new Dictionary<string, GameObject>();
	public static Dictionary<string, GameObject> allSceneMagicObject = new Dictionary<string, GameObject>();
	public static Dictionary<string, Texture2D> allBackGroundTexture = new Dictionary<string, Texture2D>();
	public static Dictionary<string, AudioClip> AllBattleAudio = new Dictionary<string, AudioClip>();
	public static List<AudioClip> AllBackGroundAudio = new List<AudioClip>();
	#endregion

	/// <summary>
	/// 字符串加密 (MD5 小写十六进制)，用于资源包名和服务器状态码
	/// </summary>
	public static string StringEncryption(string str)
	{
		// MD5 of the UTF-8 bytes, written as two lower-case hex digits per byte, so the result is
		// always 32 characters. Equal input always gives equal text, which is why hashed return
		// codes can be used as dictionary keys.
		byte[] hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(str));
		StringBuilder sb = new StringBuilder();
		foreach (byte b in hash)
		{
			sb.Append(b.ToString("x2"));
		}
		return sb.ToString();
	}

	/// <summary>
	/// 配置表中以逗号分隔的多个值
	/// </summary>
	public static List<string> GetXmlList(string str)
	{
		List<string> list = new List<string>();
		// Empty pieces from leading, trailing or doubled commas are dropped. For example, "a,,b,"
		// gives ["a","b"], and an empty string gives an empty list.
		foreach (string s in str.Split(','))
		{
			if (s != string.Empty)
			{
				list.Add(s);
			}
		}
		return list;
	}

	/// <summary>
	/// 角色头像 (与创建角色界面的头像一致)
	/// </summary>
	public static string ReturnHeadImage(int _charJob, int _charSex)
	{
		// The parentheses turn sex+1 into a number before concatenation. For job 2 and sex 0 the
		// result is "3010"+"2"+"000"+"1"+"1" = "3010200011"; without them, "0" and then "1" would
		// be appended as text.
		return "3010" + _charJob + "000" + (_charSex + 1) + "1";
	}

	/// <summary>
	/// 显示加载界面
	/// </summary>
	public static void SetLoadingPanelAtive()
	{
		LoadingPanel.SetActive(true);
	}

	/// <summary>
	/// 隐藏加载界面
	/// </summary>
	public static void SetLoadingPanelInAtive()
	{
		LoadingPanel.SetActive(false);
	}
}
