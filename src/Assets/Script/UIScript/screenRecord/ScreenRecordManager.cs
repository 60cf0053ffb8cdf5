/*
 * A lazy singleton that wraps SkyNet's screen recording calls in a RecordState cycle of
 * idleRecord, startRecord, stopRecord, then back to idleRecord. Instance finds an object named
 * ScreenRecordManager or creates one, and Awake shows the record button only when online settings
 * allow recording.
 */
using UnityEngine;

public class ScreenRecordManager : MonoBehaviour {

    private static ScreenRecordManager instance;

    public bool isStartRecording = false;

    public RecordState CurrentState;

    public bool ShowScreenRecordButton = false;

    public static ScreenRecordManager Instance
    {
        get
        {
            if (null == instance)
            {                
                // Reuses an existing object with this name; if that object lacks the component,
                // GetComponent returns null.
                GameObject _manager = GameObject.Find("ScreenRecordManager");
                if (null == _manager)
                {
                    _manager = new GameObject();
                    instance = _manager.AddComponent<ScreenRecordManager>();
                    instance.transform.name = "ScreenRecordManager";

                }
                else
                {
                    instance = _manager.GetComponent<ScreenRecordManager>();
                }
            }

            return instance;
        }
    }

    void Awake()
    {
        if (OnLineSetting.instance.OpenScreenRecord)
        {
            // The button stays hidden unless online settings allow recording and SkyNet reports it
            // enabled.
            ShowScreenRecordButton = SkyNet.enableScreenRecord();
        }
    }


    //Initialize ScreenRecord and Start Recording
    public void IniteScreenRecord()
    {

        // Starts only from idle. In any other state it discards the current recording instead, so
        // starting again takes a second call.
        if (CurrentState == RecordState.idleRecord)
        {
            SkyNet.startScreenRecord();
        }
        else
        {
            DiscardScreenRecording();
        }
        
       
    }

    //Stop the recording
    public void OverScreenRecord()
    {
        // Does nothing unless a recording is running.
        if (CurrentState == RecordState.startRecord)
        {
            SkyNet.stopScreenRecord();
            CurrentState = RecordState.stopRecord;
        }
    }

    //play the Screen record
    public void PlayScreenRecord()
    {
        if (CurrentState == RecordState.stopRecord)
        {
            Debug.LogError("PlayScreenRecord  1.0");
            SkyNet._displayRecordingContent();
        }
    }


    //Discard the screen record
    public void DiscardScreenRecording()
    {
        // A running recording is stopped first; in either case it is then discarded and the state
        // returns to idle.
        if (CurrentState == RecordState.stopRecord)
        {
            SkyNet.discardScreenRecording();
            CurrentState = RecordState.idleRecord;
        }
        else if (CurrentState == RecordState.startRecord)
        {
            OverScreenRecord();
            SkyNet.discardScreenRecording();
            CurrentState = RecordState.idleRecord;
        }
    }


    // Determines whether show the play screen button.
    public bool ShowPlayButton()
    {
        if (CurrentState == RecordState.stopRecord)
            return true;
        else
            return false;
    }





}
