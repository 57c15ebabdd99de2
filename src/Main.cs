/*
 * Holds the game-wide state in one object kept across scenes: mode, money, level, car choice, the
 * attack value and sound flags, plus links to each scene's controllers. GetSingle returns it,
 * creating it from the "Main" resource if needed. Awake loads the save file of the current mode
 * (story.txt or endless.txt) through ES2, and AddMoney and Save write back to it. It also offers
 * number and time formatting, the interstitial ad counter and sound playback gated by the sound
 * and music flags.
 */
using UnityEngine;
using System.Xml.XPath;
using Holoville.HOTween;

public class Main : MonoBehaviour
{
    public static string STORY = "story";
    public static string CHAMPIONSHIP = "championship";
    public static string ENDLESS = "endless";
    /// <summary>
    /// Shared flag; never read or set here.
    /// </summary>
    public static bool openallmode;
    public int money = 50;
    public bool isSoundOn = true;
    public bool isMusicOn = true;
    public ShowFPS showfps;
    public int attack = 0;
    public static Main _main;

    public string carname = "mini";
    public int carid = 0;

    public int nowLevel = 0;
    public int championlevel = 0;

    /// <summary>
    /// Picks the save file: ENDLESS uses endless.txt and any other mode uses story.txt, while
    /// CHAMPIONSHIP skips the stat writes in Save and AddMoney.
    /// </summary>
    public string mode = ENDLESS;

    public CarData nowcarData;
    public bool useAnimate = false;
    public MiniGameCtrl miniGame;
    public GameRunCtrl gameRunctrl;
    public TimeManagerCtrl timeManager;
    public CarSelectCtrl carselect;
    public GameStartUI gameStartUI;
    public MapCtrl mapCtrl;
    void Awake()
    {
        // _main is set before Load, so GetSingle inside Load returns this object instead of
        // building a second Main.
        Main._main = this;
        Load();
        HOTween.EnableOverwriteManager(true);
        timeManager = TimeManagerCtrl.Init();
        timeManager.gameObject.transform.parent = transform;
        // Main survives scene loads, so the data set here carries from menu to level.
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Puts a comma before every group of three digits from the right: for "1234567" a comma goes
    /// in at 4 giving "1234,567", then at 1 giving "1,234,567".
    /// </summary>
    public static string ReturnMoneytxt(int i)
    {
        string tempMoneytxt = i.ToString();

        for (int index = 3; index < tempMoneytxt.Length; index = index + 1 + 3)
        {
            tempMoneytxt = tempMoneytxt.Insert(tempMoneytxt.Length - index, ",");
        }


        return tempMoneytxt;
    }

    /// <summary>
    /// Shows minutes and seconds with hundredths, so 125.5 gives "02:05.50".
    /// </summary>
    public static string ReturnTime(float i)
    {
        int minute = (int)(i / 60);
        float second = i - (minute * 60);
        return minute.ToString("00") + ":" + second.ToString("00.00");
    }
    public static string ReturnTimeS(float i)
    {
        // Rounds to the nearest whole second first, so 125.6 gives "02:06".
        i = (int)(i + 0.5f);
        int minute = (int)(i / 60);
        float second = i - (minute * 60);
        return minute.ToString("00") + ":" + second.ToString("00");
    }
    public static string ReturnDateS(float i)
    {
        // Shows hours and then all remaining seconds, so 7200 gives "02:00".
        int Hour = (int)(i / 3600);
        float second = i - Hour * 3600;
        return Hour.ToString("00") + ":" + second.ToString("00");
    }

    /// <summary>
    /// A fresh Main sets _main in its Awake during Instantiate, so the result is not null after the
    /// call.
    /// </summary>
    public static Main GetSingle()
    {
        if (_main == null)
        {
            Instantiate(Resources.Load("Main"));
        }

        return _main;
    }
    public int nextads = 0;
    public void showads()
    {
        print("level ? " + GetSingle().nowLevel);
        nextads++;
        // The counter resets only when an ad is requested, so once past 2 every call tries again
        // until the level, mode and "adsremoved" checks allow one.
        if (nextads > 2)
        {
            if (GetSingle().nowLevel > 0 || GetSingle().mode != STORY)
            {
                if(PlayerPrefs.GetInt("adsremoved") == 0)
                {
                    nextads = 0;
                    AdmobAd.Instance().Init("YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID");
                    AdmobAd.Instance().LoadInterstitialAd();
                    Analytics.gua.sendEventHit("ShowAd", "1", null, -1);
                
                }
            }

        }
    }

    public void AddMoney(int t)
    {
        money += t;
        // In championship mode the total changes only in memory.
        if(GetSingle().mode == Main.STORY)
        {
            ES2.Save(money, "story.txt?tag=money");
        }
        if (GetSingle().mode == Main.ENDLESS)
        {
            ES2.Save(money, "endless.txt?tag=money");
        }
    }

    public void Load()
    {


        string filename = "story.txt";
        if (GetSingle().mode == Main.ENDLESS)
        {
            filename = "endless.txt";
        }
        // The attack key marks a file as set up: if it exists the four values are read, otherwise
        // defaults are written to the file.
        if (ES2.Exists(filename + "?tag=attack"))
        {
            attack = ES2.Load<int>(filename + "?tag=attack");
            money = ES2.Load<int>(filename + "?tag=money");
            carid = ES2.Load<int>(filename + "?tag=carid");
            nowLevel = ES2.Load<int>(filename + "?tag=nowlevel");

        }
        else
        {
            attack = 0;
            nowLevel = 0;
            carid = 0;
            money = 1001001000;
            ES2.Save(attack, filename + "?tag=attack");
            ES2.Save(money, filename + "?tag=money");
            ES2.Save(carid, filename + "?tag=carid");
            ES2.Save(nowLevel, filename + "?tag=nowlevel");

        }


        // Car data exists only once a car name has been saved; otherwise nowcarData keeps its
        // prior value.
        if (ES2.Exists(filename + "?tag=carname"))
        {
            carname = ES2.Load<string>(filename + "?tag=carname");
            this.nowcarData = new CarData();
            this.nowcarData.carName = carname;
            this.nowcarData.LoadData("story.txt");

        }



        // The sound flags are stored as "True"/"False" strings in PlayerPrefs apart from the mode
        // files, so they are the same in every mode.
        isMusicOn = bool.Parse(PlayerPrefs.GetString("music", "true"));
        isSoundOn = bool.Parse(PlayerPrefs.GetString("sound", "true"));

    }

    public void Save()
    {
        // The sound flags are written even in championship mode.
        PlayerPrefs.SetString("music", isMusicOn.ToString());
        PlayerPrefs.SetString("sound", isSoundOn.ToString());
        // Championship money and car stay in memory and cp.txt; the story save is left as it was.
        if (GetSingle().mode == Main.CHAMPIONSHIP)
        {
            return;
        }

        string filename = "story.txt";
        if (GetSingle().mode == Main.ENDLESS)
        {
            filename = "endless.txt";
        }
        ES2.Save(attack, filename + "?tag=attack");
        ES2.Save(money, filename + "?tag=money");
        ES2.Save(carid, filename + "?tag=carid");
        ES2.Save(nowLevel, filename + "?tag=nowlevel");
        // The car name is written only when car data exists, so the old name stays otherwise.
        if (this.nowcarData != null)
        {
            ES2.Save(this.nowcarData.carName, filename + "?tag=carname");
        }

    }


    /// <summary>
    /// The pitch is set after Play returns, and only if an audio object came back.
    /// </summary>
    public void PlaySoundEffect(string maudioid, float mpitch = 1, float mvolume = 1, float mdelay = 0, float mstartime = 0)
    {
        if (isSoundOn)
        {
            AudioObject audioObject = AudioController.Play(maudioid, mvolume, mdelay, mstartime);

            if (audioObject)
            {
                audioObject.audio.pitch = mpitch;
            }
        }
    }

    public void PlaySoundEffect2(string maudioid)
    {

        if (isSoundOn)
        {
            AudioController.Play(maudioid);
        }

    }

    public void PlayMyMusic(string mmusicid, float mvolume = 1)
    {
        if (isMusicOn)
        {
            AudioController.PlayMusic(mmusicid, mvolume);
        }

    }
}
