/*
 * Shows the end-of-match panel: it fills its labels with translated texts, works out the stars
 * earned, reveals each earned star one by one with a sound, and then shows the total.
 * calculateEarnedStars must fill earnedStarsLabels and earnedStars before the reveal starts,
 * because StartEarnedStarsAnimation reads both as soon as the panel background is active. Each
 * frame, Update runs the reveal steps, then a pending doubling reward from a rewarded video, then
 * a pending banner request set by playmatchEndAnimationSound. An active star GameObject marks that
 * star as shown, and an active TotalStars marks the whole sequence as finished.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MatchEndPanel : MonoBehaviour
{
    gameManagerScript objectGame;

    public GameObject endPanelBkg;
    public Text panelTitle;
    public Text starDescription;

    public GameObject EndMatchStar;
    public GameObject FindAllObjStar;
    public GameObject FirstMatchStar;
    public GameObject ChallengeStar;
    public GameObject DiffStar;
    public GameObject TotalStars;

    public GameObject RewardedVideoBtn;

    /// <summary>
    /// Set by playmatchEndAnimationSound and cleared by ShowBannerIfNeeded once the banner has been
    /// requested, so the banner is asked for once per request.
    /// </summary>
    Boolean showCanvasPending = false;

    int earnedStars;
    List<ObjectEndMatchTextType> earnedStarsLabels = new List<ObjectEndMatchTextType>();
    /// <summary>
    /// Seconds between two reveals; lastAnimUpdate holds the time of the last reveal.
    /// </summary>
    private float delayAnimUpdate = .5f;
    private float lastAnimUpdate;
    private Boolean isAnimatingStars;

    void Start()
    {
        objectGame = gameManagerScript.objectGame;
        updateEndPanelInfo();
    }

    // Update is called once per frame
    void Update()
    {
        StartEarnedStarsAnimation();
        AnimateEarnedStarsIfNeeded();
        giveRewardIfNeeded();
        ShowBannerIfNeeded();
    }

    public void playmatchEndAnimationSound()
    {
        objectGame.soundManager.playWinGameSound();
        showCanvasPending = true;
    }

    public void onOkBtnClick()
    {
        gameManagerScript.objectGame.soundManager.playButtonSound();
        objectGame.setCurrentScreen(ObjectScreenType.SELECT_BOARD);
    }

    private void ShowBannerIfNeeded()
    {
        if (!showCanvasPending)
        {
            return;
        }

        // Waits until both this component and the background are active, so the banner appears
        // with the visible panel rather than when the sound is played.
        if (!isActiveAndEnabled || !endPanelBkg.activeSelf)
        {
            return;
        }

        objectGame.adsManager.showBanner();
        showCanvasPending = false;
    }

    private void updateEndPanelInfo()
    {
        panelTitle.text = objectGame.translationManager.getEndMatchText(ObjectEndMatchTextType.CONGRATULATIONS);
        starDescription.text = objectGame.translationManager.getEndMatchText(ObjectEndMatchTextType.EARNED_STARS);
        EndMatchStar.GetComponentInChildren<Text>().text = objectGame.translationManager.getEndMatchText(ObjectEndMatchTextType.FINISHED_MATCH);
        FindAllObjStar.GetComponentInChildren<Text>().text = objectGame.translationManager.getEndMatchText(ObjectEndMatchTextType.ALL_OBJECTS);
        FirstMatchStar.GetComponentInChildren<Text>().text = objectGame.translationManager.getEndMatchText(ObjectEndMatchTextType.FIRST_MATCH);
        ChallengeStar.GetComponentInChildren<Text>().text = objectGame.translationManager.getEndMatchText(ObjectEndMatchTextType.CHALLENGE);
        // The difficulty label ends with its multiplier, as in "x2".
        DiffStar.GetComponentInChildren<Text>().text = objectGame.translationManager.getEndMatchText(ObjectEndMatchTextType.DIFF_ADJUST) + "x" + objectGame.selectedDiffType.starsMultiplier;
        TotalStars.GetComponentInChildren<Text>().text = objectGame.translationManager.getEndMatchText(ObjectEndMatchTextType.TOTAL);
    }

    /// <summary>
    /// Runs every frame but starts the reveal only once: isAnimatingStars blocks it while
    /// revealing, and an active TotalStars blocks it afterwards.
    /// </summary>
    public void StartEarnedStarsAnimation()
    {
        if (!endPanelBkg.activeSelf)
        {
            return;
        }

        if (this.isAnimatingStars || TotalStars.activeSelf)
        {
            return;
        }

        var textSection = TotalStars.GetComponentInChildren<Text>();
        // Appends the count to the translated total label, so it reads as the label followed by,
        // for example, "6x".
        textSection.text = textSection.text + earnedStars + "x";
        
        if (objectGame.adsManager.isRewardedAdLoaded())
        {
            RewardedVideoBtn.SetActive(true);
            RewardedVideoBtn.GetComponentInChildren<Text>().text = "+" + earnedStars;
        }

        // Delays the first reveal: with the 0.5 second step, three earned stars appear at about
        // 0.8, 1.3 and 1.8 seconds and the total at about 2.3 seconds.
        this.lastAnimUpdate = Time.time + 0.3f; //wait some time said by text anim
        this.isAnimatingStars = true;
    }

    private void AnimateEarnedStarsIfNeeded()
    {
        if (!this.isAnimatingStars)
        {
            return;
        }

        if (this.lastAnimUpdate + this.delayAnimUpdate > Time.time)
        {
            return;
        }

        this.lastAnimUpdate = Time.time;

        // setAsActiveStar returns true only for an earned star that is still hidden, so each step
        // reveals at most one star and leaves the rest for later steps.
        foreach (var earnedType in earnedStarsLabels)
        {
            if (setAsActiveStar(earnedType))
            {
                objectGame.soundManager.playClickIconSound();
                return;
            }
        }

        // Reached only when every earned star is already active; showing TotalStars also keeps
        // StartEarnedStarsAnimation from starting again.
        this.TotalStars.SetActive(true);
        objectGame.soundManager.playClickIconSound();
        this.isAnimatingStars = false;
    }

    private Boolean setAsActiveStar(ObjectEndMatchTextType earnedType)
    {
        if (earnedType == ObjectEndMatchTextType.FINISHED_MATCH && !EndMatchStar.activeSelf)
        {
            //set active if there is pending stars of that type
            EndMatchStar.SetActive(true);
            return true;
        }

        if (earnedType == ObjectEndMatchTextType.ALL_OBJECTS && !FindAllObjStar.activeSelf)
        {
            //set active if there is pending stars of that type
            FindAllObjStar.SetActive(true);
            return true;
        }

        if (earnedType == ObjectEndMatchTextType.FIRST_MATCH && !FirstMatchStar.activeSelf)
        {
            //set active if there is pending stars of that type
            FirstMatchStar.SetActive(true);
            return true;
        }

        if (earnedType == ObjectEndMatchTextType.CHALLENGE && !ChallengeStar.activeSelf)
        {
            //set active if there is pending stars of that type
            ChallengeStar.SetActive(true);
            return true;
        }

        if (earnedType == ObjectEndMatchTextType.DIFF_ADJUST && !DiffStar.activeSelf)
        {
            //set active if there is pending stars of that type
            DiffStar.SetActive(true);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Adds one star each for finishing and for finding all objects, one more for the first match
    /// of the day and one for a found challenge, then multiplies by the difficulty multiplier when
    /// it is above 1; for example, 3 stars with a multiplier of 2 give 6. Each earned type is sent
    /// as an analytics event, and the final count goes to the star manager.
    /// </summary>
    public void calculateEarnedStars()
    {
        // This can run before Start, so the game manager is fetched here too.
        if (objectGame == null)
        {
            objectGame = gameManagerScript.objectGame;
        }

        this.earnedStarsLabels.Add(ObjectEndMatchTextType.FINISHED_MATCH);
        earnedStars = earnedStars + 1;
        objectGame.SendEvent(ObjectAnalyticsEventType.EARNED_STAR_TYPE, "Type", ObjectEndMatchTextType.FINISHED_MATCH.ToString());

        this.earnedStarsLabels.Add(ObjectEndMatchTextType.ALL_OBJECTS);
        earnedStars = earnedStars + 1;
        objectGame.SendEvent(ObjectAnalyticsEventType.EARNED_STAR_TYPE, "Type", ObjectEndMatchTextType.ALL_OBJECTS.ToString());
        
        if (objectGame.prefsManager.isFirstMatchOfDay())
        {
            earnedStarsLabels.Add(ObjectEndMatchTextType.FIRST_MATCH);
            earnedStars = earnedStars + 1;
            objectGame.SendEvent(ObjectAnalyticsEventType.EARNED_STAR_TYPE, "Type", ObjectEndMatchTextType.FIRST_MATCH.ToString());
        }
        // The date is stored after the first-match check, so that check still sees the date from
        // before this match.
        objectGame.prefsManager.setLastMatchDate(System.DateTime.Now);

        if (objectGame.currentMatch.hasFoundChallenge)
        {
            earnedStarsLabels.Add(ObjectEndMatchTextType.CHALLENGE);
            earnedStars = earnedStars + 1;
            objectGame.SendEvent(ObjectAnalyticsEventType.EARNED_STAR_TYPE, "Type", ObjectEndMatchTextType.CHALLENGE.ToString());
        }

        if (objectGame.selectedDiffType.starsMultiplier > 1)
        {
            earnedStarsLabels.Add(ObjectEndMatchTextType.DIFF_ADJUST);
            earnedStars = earnedStars * objectGame.selectedDiffType.starsMultiplier;
            objectGame.SendEvent(ObjectAnalyticsEventType.EARNED_STAR_TYPE, "Type", ObjectEndMatchTextType.DIFF_ADJUST.ToString());
        }

        objectGame.starManager.incrementStarsObtained(earnedStars);
    }

    public void handleClickOnRewardedVideoBtn()
    {
        objectGame.soundManager.playButtonSound();
        if (!objectGame.adsManager.isRewardedAdLoaded()) {
            return;
        }

        objectGame.adsManager.showRewardedVideoNow();
        // Hidden so the video can't be started twice; the stars themselves are granted later by
        // giveRewardIfNeeded.
        RewardedVideoBtn.SetActive(false);
    }

    private void giveRewardIfNeeded()
    {
        if (!objectGame.currentMatch.isPendingGiveRewardFromVideo)
        {
            return;
        }

        // The label shows twice the earned count, but only earnedStars more are added, since
        // calculateEarnedStars already gave the first half; for example, 6 earned stars show "12x"
        // and add 6.
        TotalStars.GetComponentInChildren<Text>().text =objectGame.translationManager.getEndMatchText(ObjectEndMatchTextType.TOTAL) + 2 * earnedStars + "x";
        objectGame.starManager.incrementStarsObtained(earnedStars);

        // Clearing the flag makes the reward apply once per video.
        objectGame.currentMatch.isPendingGiveRewardFromVideo = false;
        objectGame.adsManager.setRewardedVideoasViewed();
    }
}
