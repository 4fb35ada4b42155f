/*
 * Plays the game's background music by downloading asset bundles of clips over WWW, storing them
 * in the Globe collections, and switching Globe.BackGroundAudio between randomly picked town
 * tracks and a battle track taken from the current battle's scene config. Each switch fades the
 * volume to zero with iTween and waits out the fade. It then swaps and plays the clip, and fades
 * back up only if the IsMute preference reads "false". Town tracks are re-rolled by
 * InvokeRepeating at the clip's length, and isInBattle stops a late town download from replacing
 * battle music.
 */
using UnityEngine;
using System.Collections;

public class AudioManager : MonoBehaviour {
	
	/// <summary>
	/// 回调委托
	/// </summary>
	public delegate void downFinishDelegate(WWW wwwObj,object customParam);
	
	/// <summary>
	/// 连接服务器
	/// </summary>
	/// <param name="url">Url</param>
	/// <param name="cbFun">完成后回调</param>
	/// <param name="customParam">自定义参数</param>
	public void Connect(string url,downFinishDelegate cbFun,object customParam = null) {
		StartCoroutine(StartConnect(url,cbFun,customParam));
	}
	private IEnumerator StartConnect(string url, downFinishDelegate callBackFun, object param = null) {
		WWW www = new WWW(url);
		yield return www;
		
		if(www.error != null) {
		}
		else {
			callBackFun(www,param);
		}
	}
	
	/// <summary>
	/// 是否正在战斗
	/// </summary>
	private bool isInBattle;
	
	private void Start()
	{
	}
	
	/// <summary>
	/// 开始加载音乐 只加载背景音乐
	/// </summary>
	private void StartLoadAudio()
	{
		if(Globe.AllBackGroundAudio.Count == 0)
		{
			Connect(Globe.filePath + Globe.StringEncryption("AllAudio") + ".unity3d",LoadAudioComplete);
		}
	}
	
	private void LoadAudioComplete(WWW www,object _obj)
	{		
		// The loop runs once, with i = 1, so only the clip named city1 is loaded and
		// Random.Range(0,1) later always picks index 0.
		for(int i=1;i<=1;i++)
		{
			Globe.AllBackGroundAudio.Add((AudioClip)www.assetBundle.Load("city" + i));
		}
		
		// Unload(false) frees the bundle but keeps the clips already loaded from it, which the
		// list still references.
		www.assetBundle.Unload(false);
		
		// Skipped while in battle, so a download that finishes mid-battle does not replace the
		// battle track.
		if(!isInBattle)
		{
			StartCoroutine("ChangeAudio");
		}
	}
	
	/// <summary>
	/// 随机改变背景音乐
	/// </summary>
	private IEnumerator ChangeAudio()
	{
		iTween.AudioTo(gameObject,0,1,2);
		// Waits the same 2 seconds the fade takes, so the clip is swapped at zero volume.
		yield return new WaitForSeconds(2);
		Globe.BackGroundAudio.clip = Globe.AllBackGroundAudio[Random.Range(0,Globe.AllBackGroundAudio.Count)];
		Globe.BackGroundAudio.Play();
		
		// Cancelling before scheduling keeps repeated calls from stacking timers. A 90-second clip
		// fires OnTimeChangeAudio at 90 s, 180 s and so on, and ChangeAudioOnTime does not
		// reschedule, so the interval stays tied to this first clip.
		CancelInvoke("OnTimeChangeAudio");
		InvokeRepeating("OnTimeChangeAudio",Globe.BackGroundAudio.clip.length,Globe.BackGroundAudio.clip.length);

		// Volume comes back only when the stored string is exactly "false", which is also the
		// default when unset; any other value leaves the track playing at zero.
		if(PlayerPrefs.GetString("IsMute","false") == "false")
		{
			iTween.AudioTo(gameObject,1,1,2);
		}
	}
	
	private void OnTimeChangeAudio()
	{
		StartCoroutine("ChangeAudioOnTime");
	}
	private IEnumerator ChangeAudioOnTime()
	{
		// An empty list would make Random.Range(0,0) return 0, and indexing 0 would then throw.
		if(Globe.AllBackGroundAudio.Count != 0)
		{
			iTween.AudioTo(gameObject,0,1,2);
			yield return new WaitForSeconds(2);
			Globe.BackGroundAudio.clip = Globe.AllBackGroundAudio[Random.Range(0,Globe.AllBackGroundAudio.Count)];		
			Globe.BackGroundAudio.Play();
			
			if(PlayerPrefs.GetString("IsMute","false") == "false")
			{	
				iTween.AudioTo(gameObject,1,1,2);		
			}
		}
	}
	
	/// <summary>
	/// 方案改变为战斗音乐
	/// </summary>
	private void ChangeToBattleAudio()
	{
		isInBattle = true;
		
		CancelInvoke("OnTimeChangeAudio");
		
		if(Globe.AllBattleAudio.Count == 0)
		{
			Connect(Globe.filePath + Globe.StringEncryption("AllBattleSound") + ".unity3d",LoadBattleAudioComplete);
		}
		else
		{
			StartCoroutine("AudioToBattle");
		}
	}
	private void LoadBattleAudioComplete(WWW www,object _obj)
	{
		try {
			// Adds attack_0 to attack_5 (6 clips), damage_1 to damage_3 (3 clips), then six named
			// clips, 15 in all. Dictionary.Add throws on an existing key, and the catch then skips
			// every clip not yet added.
			for(int i=0;i<6;i++)
			{
				Globe.AllBattleAudio.Add(("attack_" + i),www.assetBundle.Load("attack_" + i) as AudioClip);
			}
			for(int i=1;i<4;i++)
			{
				Globe.AllBattleAudio.Add(("damage_" + i),www.assetBundle.Load("damage_" + i) as AudioClip);
			}
						
			Globe.AllBattleAudio.Add("cure",www.assetBundle.Load("cure") as AudioClip);
			Globe.AllBattleAudio.Add("battle_a",www.assetBundle.Load("battle_a") as AudioClip);
			Globe.AllBattleAudio.Add("battle_b",www.assetBundle.Load("battle_b") as AudioClip);
			Globe.AllBattleAudio.Add("battle_c",www.assetBundle.Load("battle_c") as AudioClip);
			Globe.AllBattleAudio.Add("fail",www.assetBundle.Load("fail") as AudioClip);
			Globe.AllBattleAudio.Add("succeed",www.assetBundle.Load("succeed") as AudioClip);
		} catch (System.Exception) {
			
		}
		
		www.assetBundle.Unload(false);
		
		StartCoroutine("AudioToBattle");
	}
	
	/// <summary>
	/// 改变为战斗音乐
	/// </summary>
	private IEnumerator AudioToBattle()
	{
		iTween.AudioTo(gameObject,0,1,1);
		yield return new WaitForSeconds(1);
				
		// Each battle type looks up its scene config with a different MainPlayer field. The
		// resulting scene_audio must be one of the keys loaded above, or the lookup throws
		// KeyNotFoundException; other types fall back to battle_c.
		if(MainPlayer.mainPlayer.currentBattleType == _BaseData.battleType.Adventure)
		{
			Globe.BackGroundAudio.clip = Globe.AllBattleAudio[_BaseData.BaseData.dict_SceneInfo_AdventureConfig[MainPlayer.mainPlayer.currentSelectSceneId].scene_audio];
		}
		else if(MainPlayer.mainPlayer.currentBattleType == _BaseData.battleType.Reward)
		{
			Globe.BackGroundAudio.clip = Globe.AllBattleAudio[_BaseData.BaseData.dict_SceneInfo_RewardConfig[MainPlayer.mainPlayer.rewardBattleHeId].scene_audio];
		}
		else if(MainPlayer.mainPlayer.currentBattleType == _BaseData.battleType.SectionTest)
		{
			Globe.BackGroundAudio.clip = Globe.AllBattleAudio[_BaseData.BaseData.dict_Sceneinfo_SectionTestConfig[MainPlayer.mainPlayer.sectionTestMark].scene_audio];
		}
		else
		{
			Globe.BackGroundAudio.clip = Globe.AllBattleAudio["battle_c"];
		}
		
		
		Globe.BackGroundAudio.Play();
		
		if(PlayerPrefs.GetString("IsMute","false") == "false")
		{
			// Battle music rises only to 0.3, not 1.
			iTween.AudioTo(gameObject,0.3f,1,1);
		}
	}
		
	private IEnumerator ChangeAudioToNormal()
	{
		// Silences at once instead of fading, then waits 6 seconds before clearing isInBattle and
		// resuming town music.
		Globe.BackGroundAudio.volume = 0;
		
		yield return new WaitForSeconds(6);
		
		isInBattle = false;
		
		StartCoroutine("ChangeAudio");
	}
	
	private void AccountCloseChangeAudioToNormal()
	{
		// Cancels a pending ChangeAudioToNormal so town music returns without the 6-second wait.
		StopCoroutine("ChangeAudioToNormal");
		
		isInBattle = false;
		
		StartCoroutine("ChangeAudio");
	}
}
