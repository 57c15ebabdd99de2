/*
 * Follows the same boost polling as the first flame controller but without particles. The targets
 * rest collapsed to zero X width. While boost is active they appear at full size and pulse X
 * between 1 and 0.5 every 0.08 seconds. The aniRuning flag keeps the tweens from being restarted
 * on each physics step.
 */
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using UnityEngine;

public class NosCtrl2 : MonoBehaviour {

    public Transform[] anitaget;

    private CarCtrl car;

    private bool aniRuning;

    void Start()
    {
        car = transform.parent.gameObject.GetComponent<CarCtrl>();
        for(int i = 0;i < anitaget.Length;i++)
        {
            // Zero X width hides the targets before any boost happens.
            anitaget[i].localScale = new Vector3(0f, 1f, 1f);
        }
    }

    void FixedUpdate()
    {
        if (!aniRuning)
        {
            if (car.boostOpen && car.boostTime > 0f)
            {
                for(int i = 0;i < anitaget.Length;i++)
                {
                    anitaget[i].localScale = new Vector3(1f, 1f, 1f);
                    HOTween.To(anitaget[i], 0.08f, new TweenParms().
                        Prop("localScale", new PlugVector3X(0.5f)).
                        Loops(-1, LoopType.YoyoInverse));
                }
                aniRuning = true;
            }
        }
        else
        {
            // Stops as soon as boost is switched off or its time reaches zero, whichever comes
            // first.
            if (!car.boostOpen || car.boostTime <= 0f)
            {
                for (int i = 0; i < anitaget.Length; i++)
                {
                    // The tween is killed first so it cannot overwrite the collapsed scale.
                    HOTween.Kill(anitaget[i]);
                    anitaget[i].localScale = new Vector3(0f, 1f, 1f);
                }
                aniRuning = false;
            }
        }
    }
}
