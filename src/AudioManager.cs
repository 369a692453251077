/*
 * Plays attack and card-draw effects and switches background and effect audio on or off, storing
 * each switch in PlayerPrefs ("beijing", "yinxiao") with 1 meaning off. Awake adds a second
 * AudioSource for effects and replays a saved 1 through PanelManager's buttons. The effect methods
 * play nothing while texiao is false.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {
	public AudioSource _BgSource;
	private AudioSource _TxSource;
	public AudioClip Bug_Clip;
	public AudioClip Card_Clip;
	
	private static AudioManager instance;
	
	bool texiao = true;
	
	void Awake()
	{
		instance = this;
		_TxSource = gameObject.AddComponent<AudioSource>();
		
		
		
		// Any exception while restoring the saved switches is discarded, so Awake still finishes
		// with texiao left true.
		try{
			
			int bgvalue = PlayerPrefs.GetInt("beijing");
			int texiaovalue = PlayerPrefs.GetInt("yinxiao");
			if(bgvalue == 1)
			{
				PanelManager.getInstance().BeiJingBtn();
			}
			if(texiaovalue == 1)
			{
				PanelManager.getInstance().YinXiaoBtn();
			}
			
		}catch(System.Exception)
		{
		}
		
		
	}
	
	public void ShopBg()
	{
		_BgSource.Pause();
		PlayerPrefs.SetInt("beijing",1);
	}
	
	public void GoBg()
	{
		_BgSource.UnPause();
		PlayerPrefs.SetInt("beijing",0);
	}
	
	public bool IsPlayTX()
	{
		return texiao;	
	}
	
	public void ShopTx()
	{
		texiao = false;
		_TxSource.Pause();
		PlayerPrefs.SetInt("yinxiao",1);
	}
	
	public void GoTx()
	{
		texiao = true;
		_TxSource.UnPause();
		PlayerPrefs.SetInt("yinxiao",0);
	}
	
	public static AudioManager GetInstance()
	{
		return instance;	
	}
	
	//播放攻击音效
	public void Show_Bug_Clip()
	{
		if(texiao)
		{
			_TxSource.PlayOneShot(Bug_Clip);	
		}
	}
	
	//抽牌
	public void Show_Card_Clip()
	{
		if(texiao)
		{
			_TxSource.PlayOneShot(Card_Clip);		
		}
	}
}
