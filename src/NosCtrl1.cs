/*
 * Drives a boost flame effect from the parent CarCtrl's boost state, checked every physics step.
 * When boost turns on, it starts endless yoyo scale tweens on the target transforms and plays the
 * particle system. When boost is switched off or its time runs out, it kills the tweens, restores
 * unit scale and stops the particles. The aniRuning flag makes each change happen once rather than
 * restarting the tweens on every step.
 */
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using UnityEngine;

public class NosCtrl1 : MonoBehaviour {

    public Transform[] anitaget;

    public ParticleSystem par;

    private CarCtrl car;

    private bool aniRuning;

    void Start()
    {
        // This object must sit directly under the car, because CarCtrl is looked up once on the
        // parent.
        car = transform.parent.gameObject.GetComponent<CarCtrl>();
    }

    void FixedUpdate()
    {
        if (!aniRuning)
        {
            if(car.boostOpen && car.boostTime > 0f)
            {
                for(int i = 0;i < anitaget.Length;i++)
                {
                    // Element 1 starts at half Y height and pulses up to 1, while the others pulse
                    // from their current Y down to 0, so the flames flicker out of step.
                    if(i == 1)
                    {
                        anitaget[i].localScale = new Vector3(1f, 0.5f, 1f);
                        // Loops(-1) repeats without end, and each leg takes 0.05 seconds.
                        HOTween.To(anitaget[i], 0.05f, new TweenParms().
                            Prop("localScale", new PlugVector3Y(1f)).
                            Loops(-1, LoopType.YoyoInverse));
                    }
                    else
                        HOTween.To(anitaget[i], 0.05f, new TweenParms().
                            Prop("localScale", new PlugVector3Y(0f)).
                            Loops(-1, LoopType.YoyoInverse));
                }
                aniRuning = true;
                par.Play();
            }
        }
        else
        {
            if (!car.boostOpen || car.boostTime <= 0f)
            {
                for (int i = 0; i < anitaget.Length; i++)
                {
                    // The tween is killed before the reset, otherwise the running tween would
                    // overwrite the restored scale on its next update.
                    HOTween.Kill(anitaget[i]);
                    anitaget[i].localScale = new Vector3(1f, 1f, 1f);
                }
                aniRuning = false;
                par.Stop();
            }
        }
    }
}
