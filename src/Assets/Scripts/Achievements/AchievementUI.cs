/*
 * Queues and shows achievement pop-ups. ShowAchievement looks up a description by id, marks it
 * completed so it appears only once, and passes it to ShowLocalAchievement, which books a time
 * slot after any pop-up already scheduled. DoShowAchievement then plays a sound, fills in the
 * title, text and icon, scrolls the panel in, holds it, scrolls it back and hides it. Awake must
 * run first, because it builds the id lookup and the slot length. ReportCompletedAchievements
 * sends completed entries to GameCenter.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class AchievementDesc {
	public string achievementId;
	public Texture2D achievementIcon;
	public string achievementTitle;
	public string achievementText;
	[HideInInspector]public bool completed = false;
	public string notes;
}

[System.Serializable]
[RequireComponent(typeof(UIScrollingElement))]
public class AchievementUI : MonoBehaviour {
	public TextMesh titleText, descText;
	public Renderer icon;
	public GameObject bg;
	public AchievementDesc[] achievementDescs;
	public float achievementScrollDuration = 0.5f;
	public float achievementStayDuration = 4.0f;
	public AudioClip achievementSound;
	public AudioSource audioSource;

    float nextAchievementShowTime = 0.0f;
    Dictionary<string, AchievementDesc> achievementDict;
    float achievementTotalDuration;
    UIScrollingElement scrolling;
    int showingAchievement=0;

    public virtual void Awake () {
        // Slot length covers scrolling in, staying and scrolling out, plus a gap; with the
        // defaults it is 0.5*2 + 4.0 + 0.4 = 5.4 seconds.
        achievementTotalDuration = achievementScrollDuration * 2 + achievementStayDuration + 0.4f;
        achievementDict = new Dictionary<string, AchievementDesc> ();
        foreach (AchievementDesc achievement in achievementDescs) {
            // Entries with an empty id are left out of the lookup, and a duplicate id makes Add
            // throw.
            if (achievement.achievementId == string.Empty)
                continue;
            achievementDict.Add (achievement.achievementId, achievement);
        }


        scrolling = GetComponent (typeof (UIScrollingElement)) as UIScrollingElement;
        scrolling.scrollDuration = achievementScrollDuration;
        UpdateVisibility ();
    }

    void UpdateVisibility () {
        // This is a counter rather than a flag, so overlapping shows keep the panel visible until
        // the last one finishes.
        bool show = showingAchievement > 0 ? true : false;
        icon.gameObject.active = show;
        descText.gameObject.active = show;
        titleText.gameObject.active = show;
        bg.active = show;
    }

    System.Collections.IEnumerator DoShowAchievement (AchievementDesc achievement) {
        audioSource.PlayOneShot (achievementSound);
        showingAchievement ++;
        UpdateVisibility ();

        titleText.text = achievement.achievementTitle;
        descText.text = achievement.achievementText;
        icon.material.mainTexture = achievement.achievementIcon;
        scrolling.StartCoroutine (scrolling.DoScroll ());
        while (!scrolling.finishedScrolling)
            yield return null;
        yield return new WaitForSeconds (achievementStayDuration);
        scrolling.StartCoroutine (scrolling.DoScrollBack ());
        while (!scrolling.finishedScrolling)
            yield return null;
        showingAchievement --;
        UpdateVisibility ();
    }

    public virtual void ShowAchievement (string achievementId) {
        AchievementDesc achievement;
        // Unknown ids and already completed achievements are ignored.
        if (!achievementDict.TryGetValue (achievementId, out achievement) || achievement.completed)
            return;
        achievement.completed = true;
        StartCoroutine (ShowLocalAchievement (achievement));
    }

    public virtual System.Collections.IEnumerator ShowLocalAchievement(AchievementDesc achievement) {
        float oldNextAchievementShowTime = nextAchievementShowTime;
        // If no slot is pending, this one starts now with no wait. Otherwise it is appended: at
        // time 10 with a slot ending at 12, it waits 2 seconds and moves the next free time to
        // 17.4.
        if (nextAchievementShowTime <= Time.time)
            nextAchievementShowTime = Time.time + achievementTotalDuration;
        else
            nextAchievementShowTime += achievementTotalDuration;
        yield return new WaitForSeconds(oldNextAchievementShowTime - Time.time);
        StartCoroutine(DoShowAchievement(achievement));
    }

    public virtual void ReportCompletedAchievements () {
        foreach (AchievementDesc achievement in achievementDescs) {
            if (achievement.completed == false)
                continue;
            // Achievements GameCenter already records as completed are skipped, and the rest are
            // reported at 100 percent.
            if (GameCenter.IsAchievementCompleted (achievement.achievementId))
                continue;
            GameCenter.ReportAchievement(achievement.achievementId, 100f);           
           
        }
    }
}
