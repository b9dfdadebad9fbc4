/*
 * Fills the results panel shown between dungeon areas and offers an optional rewarded advert.
 * Awake subtracts the snapshot values in Game.Current.oldValues from the hero's current totals to
 * get level, experience, kill and time gains, then derives the advert reward from the experience
 * gain. WatchAdvert shows the advert, and HandleShowResult grants that reward only when the advert
 * was watched to the end. Continue loads the scene at build index 1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class NextDungeon : MonoBehaviour
{

    public Text[] DataFields;
    public Image AreaTime;
    public Button AdBtn;

    private int rewardExp;

    void Awake()
    {
        // The code reads oldValues by index as level 0, experience 1, kills 2 and play time 3.
        DataFields[0].text = string.Format("Levels Gained\n<color=#5ECEEA>{0}</color>", Game.Current.myHero.Level - Game.Current.oldValues[0]);
        DataFields[1].text = string.Format("Experience Gained\n<color=#5ECEEA>{0}</color>", Game.Current.myHero.TotalExperience - Game.Current.oldValues[1]);
        DataFields[2].text = string.Format("Enemies Defeated\n<color=#5ECEEA>{0}</color>", Game.Current.myHero.Kills - Game.Current.oldValues[2]);

        float secondsInArea = Game.Current.myHero.TimePlayed - Game.Current.oldValues[3];
        System.TimeSpan timeInArea = System.TimeSpan.FromSeconds(secondsInArea);

        // Hours excludes whole days, so a stay of 25 hours reads as 01:00:00.
        DataFields[3].text = string.Format("Time in Area\n<color=#5ECEEA>{0:00}:{1:00}:{2:00}</color>", timeInArea.Hours, timeInArea.Minutes, timeInArea.Seconds);

        // The reward is one and a half times the experience gained here and is truncated, so a
        // gain of 201 gives 301.
        rewardExp = (int)((Game.Current.myHero.TotalExperience- Game.Current.oldValues[1]) * 1.5f);
        AdBtn.GetComponentInChildren<Text>().text = "Watch Advert$<size=20><color=#5ECEEA>Free " + rewardExp + " XP!</color></size>";
        // The '$' in the label is a marker that becomes a line break.
        AdBtn.GetComponentInChildren<Text>().text = AdBtn.GetComponentInChildren<Text>().text.Replace('$', '\n');

        // The label is written before the button may be hidden: GetComponentInChildren finds
        // nothing under an inactive object.
        //// ADS
        if(UnityEngine.Random.Range(0,100) > 40)
        {
            // Random.Range with integers excludes 100, so 59 of the 100 possible draws show the
            // button.
            AdBtn.gameObject.SetActive(true);
            AdBtn.interactable = true;
        }
        else
        {
            AdBtn.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Divides values strictly between 1 and 1000 by the next power of ten, so 250 becomes 0.25 and
    /// 7 becomes 0.7; exactly 10, 100, values of 1 or less and 1000 or more come back unchanged.
    /// </summary>
    private float getBase(float x)
    {
        if (x > 100 && x < 1000)
        {
            x /= 1000;
        }
        else if (x > 10 && x < 100)
        {
            x /= 100;
        }
        else if (x > 1 && x < 10)
        {
            x /= 10;
        }
        return x;
    }

    public void Continue()
    {
        SceneManager.LoadScene(1);
    }

    public void WatchAdvert()
    {
        // When no advert is ready, the tap does nothing.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
    }

    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Game.Current.AddExperience(rewardExp);
                // Disabling the button and saving right away means each screen grants the reward
                // only once.
                AdBtn.interactable = false;
                SaveLoad.Save();
                break;
            case ShowResult.Skipped:
                break;
            case ShowResult.Failed:
                break;
        }
    }
}
