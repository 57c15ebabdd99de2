/*
 * Runs one driving level: Start registers this controller with Main, uses the assigned car or
 * builds one from the selected car's prefab, puts it at the start point, points the camera at it,
 * reads the stored best distance for this level and enters the ready state. FixedUpdate then
 * streams in boxes tagged "Box" as the car nears them and trims the pieces in breakBoxlist, both
 * by x position. Box setup waits two physics steps after the scene starts, counted down in
 * delayfun.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameRunCtrl : MonoBehaviour
{
    /// <summary>
    /// Given the car and its camera anchor in Start, so its x drives box culling.
    /// </summary>
    public CameraFollow carCamera;
    public CarCtrl car;
    public GameRunUI gameRunUi;
    public static string run = "run";
    public static string gameover = "gameover";
    public static string win = "win";
    public static string ready = "ready";
    public static string howtoplay = "howtoplay";
    /// <summary>
    /// Holds one of the static state strings above; Start leaves it at ready.
    /// </summary>
    public string gameState = run;

    public Transform start;
    public Transform end;
    /// <summary>
    /// Best distance read from the save in Start; 0 on a level's first run.
    /// </summary>
    public float maxdistan;

    public int monsterKill;
    /// <summary>
    /// Physics ticks to wait before InitBoxList; counts 2, 1, 0 and then sits at -1.
    /// </summary>
    private int delayfun = 2;
	
    void Start()
    {
        Main.GetSingle().gameRunctrl = this;
        if (car)
        {

            car.StupCar(false);
        }
        else
        {
            // The prefab path repeats the car name, so carName "mini" loads "Car/mini/mini".
            car = ((GameObject)Instantiate(Resources.Load("Car/" + Main.GetSingle().nowcarData.carName + "/" + Main.GetSingle().nowcarData.carName))).GetComponent<CarCtrl>();
            car.gameObject.transform.position = start.position;
            car.FixData();
            car.StupCar(false);
        }

        if (Main.GetSingle().mode == Main.ENDLESS)
        {
            Debug.Log("endless");
            // In endless mode the car's boost time and fuel become RunnerCtrl's maxima.
            GameObject.Find("RunnerCtrl").GetComponent<RunnerCtrl>().carmaxboost = car.boostTime;
            GameObject.Find("RunnerCtrl").GetComponent<RunnerCtrl>().carmaxfuel = car.fuel;

        }
        // The car is kinematic only while it is moved to the start and made upright.
        car.rigidbody2D.isKinematic = true;
        car.gameObject.transform.position = start.position;
        car.gameObject.transform.rotation = Quaternion.Euler(0, 0, 0);
        car.rigidbody2D.isKinematic = false;
        car.SetStop();

        gameRunUi.init();

        if (Main.GetSingle().isMusicOn)
        {
            Main.GetSingle().PlayMyMusic("music", 1);
        }

        carCamera.player = car.gameObject.transform;
        carCamera.xMargin = car.cameraAnchor.x;
        carCamera.yMargin = car.cameraAnchor.y;
        // A first visit stores 0.01 under this level's key, but the field is set to 0.
        if (!ES2.Exists("story.txt?tag=" + Application.loadedLevelName + "maxdistance"))
        {
            ES2.Save(0.01f, "story.txt?tag=" + Application.loadedLevelName + "maxdistance");
            maxdistan = 0;
        }
        else
        {
            maxdistan = ES2.Load<float>("story.txt?tag=" + Application.loadedLevelName + "maxdistance");

        }

        SetGameState(ready);
    }

    public List<GameObject> boxlist;
    public List<GameObject> breakBoxlist;
    /// <summary>
    /// Above this count, FixedUpdate disposes of randomly chosen break pieces.
    /// </summary>
    public int breakBoxLimite = 100;
    public float distanMoney = 1;
    void InitBoxList()
    {
        // The boxes are listed and hidden once; FixedUpdate shows them in x order.
        boxlist = new List<GameObject>(GameObject.FindGameObjectsWithTag("Box"));
        boxlist.Sort(SortByName);


        for (int i = 0; i < boxlist.Count; i++)
        {
            boxlist[i].SetActive(false);
        }

    }
    /// <summary>
    /// Orders by x position, so boxlist[0] is always the leftmost hidden box.
    /// </summary>
    static int SortByName(GameObject o1, GameObject o2)
    {
        return o1.transform.position.x.CompareTo(o2.transform.position.x);
    }

    void FixedUpdate()
    {

        if (delayfun > 0)
        {
            delayfun--;
            if (delayfun == 0)
            {
                InitBoxList();
                delayfun--;
            }
        }

        // At most one box is shown per tick: the head once its x is under 60 units ahead of the
        // car. The sort means no later box can qualify first.
        if (boxlist.Count > 0)
        {
            if (boxlist[0].transform.position.x - car.transform.position.x < 60)
            {
                boxlist[0].SetActive(true);
                boxlist.RemoveAt(0);
            }

        }


        if (breakBoxlist.Count > 0)
        {
            // Random removal, so no piece is favoured while cutting the list to breakBoxLimite.
            while (breakBoxlist.Count > breakBoxLimite)
            {
                int randomIndex = Random.Range(0, breakBoxlist.Count);
                breakBoxlist[randomIndex].AddComponent<BreakBoxPice>().Dispose();

                breakBoxlist.RemoveAt(randomIndex);
            }


            if (breakBoxlist.Count > 0)
            {
                for (int i = 0; i < breakBoxlist.Count; i++)
                {
                    if (carCamera.transform.position.x - breakBoxlist[i].transform.position.x > 29)
                    {
                        Destroy(breakBoxlist[i]);
                        // i-- keeps the loop from skipping the element that shifts down into slot
                        // i.
                        breakBoxlist.RemoveAt(i--);
                    }
                }

            }
        }
    }

    public void SetGameState(string t)
    {
        this.gameState = t;
    }


}
