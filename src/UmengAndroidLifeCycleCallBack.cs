/*
 * Keeps its object alive across scene loads and passes app pause, resume and quit to Umeng's
 * session calls.
 */
using UnityEngine;
using Umeng;

public class UmengAndroidLifeCycleCallBack : MonoBehaviour
{
	void Awake()
    {		
        DontDestroyOnLoad(transform.gameObject);		
	}
	
	void OnApplicationPause(bool isPause)
    {
		if (isPause) 
		{						
			Analytics.onPause ();
		}
        else
        {		
			Analytics.onResume ();
		}
	}

	void OnApplicationQuit()
	{
		//记录kill信息
		Analytics.onKillProcess ();
	}
	
}
