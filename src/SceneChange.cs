/*
 * Fades between scenes: a "changepage" overlay is created and kept across the load. Its text fades
 * to white and its backdrop to black over half a second, then the scene loads and both fade out
 * before the overlay destroys itself. ChangeSceneWithFun also sends a message to a given object
 * just before the load. Between the load and its removal the overlay follows the main camera so it
 * stays in view.
 */
using UnityEngine;
using Holoville.HOTween;

public class SceneChange : MonoBehaviour
{
    public string changename;
    public tk2dSprite textinfo;
    bool hasload = false;
    /// <summary>
    /// Each call creates a separate overlay, and each one loads its own scene.
    /// </summary>
    public static void ChangeScene(string scenename)
    {
        var changePage = (GameObject)Instantiate(Resources.Load("changepage"), new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
        changePage.GetComponent<SceneChange>().changename = scenename;
        changePage.GetComponent<SceneChange>().StarChange();

    }
    public GameObject messtaget;
    public string messfun;

    public static void ChangeSceneWithFun(string scenename, string fun, GameObject targe)
    {
        var changePage = (GameObject)Instantiate(Resources.Load("changepage"), new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
        changePage.GetComponent<SceneChange>().changename = scenename;
        changePage.GetComponent<SceneChange>().messtaget = targe;
        changePage.GetComponent<SceneChange>().messfun = fun;
        changePage.GetComponent<SceneChange>().StarChangeWithfun();

    }
    void StarChangeWithfun()
    {

        // Keeps the overlay alive through LoadLevel, since it must still fade out and destroy
        // itself afterwards.
        DontDestroyOnLoad(gameObject);


        // Both parts start fully transparent so the half-second tweens start from clear.
        GetComponent<tk2dSlicedSprite>().color = new Color(0, 0, 0, 0);
        textinfo.color = new Color(0, 0, 0, 0);
        HOTween.To(textinfo, 0.5f, new TweenParms().Prop("color", new Color(1, 1, 1, 1)));
        HOTween.To(GetComponent<tk2dSlicedSprite>(), 0.5f, new TweenParms().Prop("color", new Color(0, 0, 0, 1)).OnComplete(Step1Fun));


    }
    void StarChange()
    {

        DontDestroyOnLoad(gameObject);


        GetComponent<tk2dSlicedSprite>().color = new Color(0, 0, 0, 0);
        textinfo.color = new Color(0, 0, 0, 0);
        HOTween.To(textinfo, 0.5f, new TweenParms().Prop("color", new Color(1, 1, 1, 1)));
        HOTween.To(GetComponent<tk2dSlicedSprite>(), 0.5f, new TweenParms().Prop("color", new Color(0, 0, 0, 1)).OnComplete(Step1));


    }

    void Start()
    {

    }
    void Step1Fun()
    {
        // The message is sent to the target before the load, while the old scene is still loaded.
        this.messtaget.SendMessage(this.messfun);
        Application.LoadLevel(changename);
        // Cleared once used; the transition loads its scene only once.
        changename = string.Empty;
        // Lets Update move the overlay to the camera of the newly loaded scene.
        hasload = true;
        HOTween.To(textinfo, 0.5f, new TweenParms().Prop("color", new Color(0, 0, 0, 0)));
        HOTween.To(GetComponent<tk2dSlicedSprite>(), 0.5f, new TweenParms().Prop("color", new Color(0, 0, 0, 0)).OnComplete(Step2));
    }
    void Step1()
    {

        Application.LoadLevel(changename);
        changename = string.Empty;
        hasload = true;
        HOTween.To(textinfo, 0.5f, new TweenParms().Prop("color", new Color(0, 0, 0, 0)));
        HOTween.To(GetComponent<tk2dSlicedSprite>(), 0.5f, new TweenParms().Prop("color", new Color(0, 0, 0, 0)).OnComplete(Step2));
    }
    void Update()
    {
        if (hasload)
        {
            if (Camera.main)
            {


                Vector3 camPosition = Camera.main.gameObject.transform.position;
                // With z set to 0.1 the overlay sits at the camera's x and y.
                camPosition.z = 0.1f;
                transform.position = camPosition;
            }
        }
    }
    void Step2()
    {
        // Reached only when the fade-out tween ends, which ends the transition.
        Destroy(gameObject);
    }
}
