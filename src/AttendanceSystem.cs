/*
 * Tracks daily logins and offline time in PlayerPrefs. OnGameStart compares the saved attendance
 * date with today to update the streak and total counters. It then measures the seconds since the
 * quit stamp that OnGameQuit writes.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;

/// <summary>
/// Takes a Type argument and keeps nothing from it.
/// </summary>
public sealed class MonoPInvokeCallbackAttribute : Attribute {
    public MonoPInvokeCallbackAttribute(Type type){
    }
}

public class AttendanceSystem : MonoBehaviour {
    private static int loadYear;
    private static int loadMonth;
    private static int loadDay;

    /// <summary>
    /// -1 means the span has not been computed yet, so GetTimeSpan calculates it on first use.
    /// </summary>
    private static int timeSpanSec = -1;

    

    public static void OnGameStart(){
        CheckAttendance();
        CalcTimeSpan();     // DateTime可能需要一定时间才能获取到正确的值
    }
    
    /// <summary>
    /// needed to include from App
    /// </summary>
    public static void OnGameQuit(){
        PlayerPrefs.SetInt("quit_y", DateTime.Now.Year);
        PlayerPrefs.SetInt("quit_m", DateTime.Now.Month);
        PlayerPrefs.SetInt("quit_d", DateTime.Now.Day);
        PlayerPrefs.SetInt("quit_h", DateTime.Now.Hour);
        PlayerPrefs.SetInt("quit_min", DateTime.Now.Minute);
        PlayerPrefs.SetInt("quit_s", DateTime.Now.Second);
    }

    public static int GetTimeSpan(){
        if(timeSpanSec == -1){
            CalcTimeSpan();
        }
        return timeSpanSec;
    }

    private static void CheckAttendance(){
        // Missing keys read as 0, so a first launch counts as a new day and, since it cannot match
        // yesterday, starts the streak at 1.
        loadYear = PlayerPrefs.GetInt("time_y", 0);
        loadMonth = PlayerPrefs.GetInt("time_m", 0);
        loadDay = PlayerPrefs.GetInt("time_d", 0);

        if(IsTodayFirstAttendance()){
            if(IsContinuousAttendance()){
                PlayerData.Quest_ContinuousAttendance++;
            }else{
                PlayerData.Quest_ContinuousAttendance = 1;
            }
            PlayerData.Quest_AccumulateAttendance++;
            PlayerData.Quest_TodayFirstAttendance = 1;

            // Today's date is saved only on the first launch of a day, so later launches on the
            // same day change nothing.
            PlayerPrefs.SetInt("time_y", DateTime.Now.Year);      // if need save held data, include here
            PlayerPrefs.SetInt("time_m", DateTime.Now.Month);     // it may replace by cloud-relation
            PlayerPrefs.SetInt("time_d", DateTime.Now.Day);
            PlayerPrefs.SetInt("real_g", 0);
            PlayerPrefs.Save();
        }
    }

    
    private static void CalcTimeSpan(){
        // Each missing quit key defaults to the current value of that component, so with no stored
        // quit time the span is about zero.
        DateTime quitDateTime = new DateTime(
            PlayerPrefs.GetInt("quit_y",DateTime.Now.Year),
            PlayerPrefs.GetInt("quit_m",DateTime.Now.Month),
            PlayerPrefs.GetInt("quit_d",DateTime.Now.Day),
            PlayerPrefs.GetInt("quit_h",DateTime.Now.Hour),
            PlayerPrefs.GetInt("quit_min",DateTime.Now.Minute),
            PlayerPrefs.GetInt("quit_s",DateTime.Now.Second)
        );
        TimeSpan timeSpan = DateTime.Now - quitDateTime;
        // Gaps of a day or more are capped at 86400 seconds; otherwise, for example, 2 h 30 min 15
        // s gives 7200 + 1800 + 15 = 9015.
        if(timeSpan.Days > 0){
            timeSpanSec = 3600 * 24;
        }else{
            timeSpanSec = timeSpan.Hours * 3600 + timeSpan.Minutes * 60 + timeSpan.Seconds;
        }
    }
    
    private static bool IsTodayFirstAttendance(){
        if(loadYear != DateTime.Now.Year || loadMonth != DateTime.Now.Month || loadDay != DateTime.Now.Day){
            return true;
        }else{
            return false;
        }
    }

    private static bool IsContinuousAttendance(){
        // AddDays handles month and year boundaries when finding yesterday.
        DateTime yesterday = DateTime.Now.AddDays(-1);
        if(loadYear == yesterday.Year && loadMonth == yesterday.Month && loadDay == yesterday.Day){
            return true;
        }else{
            return false;
        }
    }
}
