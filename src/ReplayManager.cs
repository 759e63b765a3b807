using UnityEngine;
#if UNITY_ADS
using UnityEngine.Advertisements;
#elif UNITY_ANDROID

#endif
public class ReplayManager : SingletonBehavior<ReplayManager>
{

	bool _isInitialized = false;
	public bool IsInitialized
	{
		get 
		{
			return _isInitialized;
		}
	}
	public bool IsSupported
	{
		get 
		{
			return false;
		}
    }

    bool _isRecordingAvailable = false;
    public bool IsRecording
    {
        get 
		{
            return false;
        }
    }
    public bool IsRecordingAvailable
	{
        get 
		{
			return _isRecordingAvailable;
		}
    }

	void OnEnable()
	{
	}

	void OnDisable()
	{
	}

	public void StartRecording(bool microphoneEnabled)
	{
	}

	public void StopRecording(bool showPreview)
	{
	}

	public void ShowLastReplayPreview()
	{
	}

	public void DiscardLastRecording()
	{
	}

}
