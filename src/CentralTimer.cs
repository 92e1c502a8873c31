/*
 * Holds a scene-wide CentralTimer reference set in Awake, plus a TimerElement that stores a
 * duration, an end callback, a Text target and a refresh flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class CentralTimer : MonoBehaviour {
	public static CentralTimer instance;
	
	void Awake (){
		instance = this;
	}

	private CentralTimer(){}

    public void SetTimer(TimerElement element){
	}
    public void LoadAll(){}
    public void SaveAll(){}
}

public class TimerElement{
    public readonly int fullSec;

    public readonly TimerEndCallBack EndCallBack;
    public readonly Text timeText;
    private bool needRefreshText;

    public TimerElement(int time_, TimerEndCallBack callBackFunc_, Text timeText_, ref bool needRefreshText_) {
        this.fullSec = time_;
        this.EndCallBack = callBackFunc_;
        this.timeText = timeText_;
        // Only the flag's value at construction is kept.
        needRefreshText = needRefreshText_;
    }


    public void RefreshText(int globalTime) {
        if(needRefreshText){
        }
    }
}
