/*
 * Drives a falling object that scores, explodes or expires depending on what it hits and its own
 * tag. Start loads the score and effect prefabs, finds the progress object and camera sounds, and
 * arms a ten-second timeout through KillSelf. OnCollisionEnter runs as a coroutine so it can wait
 * before removal, and every removal path goes through destroyObject. pointValue is shared: the
 * ground branch lowers it to 1, and the scoring branches read it.
 */
using System.Collections;
using System;

[System.Serializable]
public class KillBox : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Receives one IncreaseProgressValue broadcast per point scored; Start reassigns it to the
    /// object tagged progress.
    /// </summary>
    public UnityEngine.GameObject progress;
    /// <summary>
    /// Activated only by destroyObject calls that show the effect; may be left null.
    /// </summary>
    public UnityEngine.GameObject playEffect;
    /// <summary>
    /// Although public, Start overwrites it with the loaded flame prefab, so a value set in the
    /// Inspector does not survive.
    /// </summary>
    public UnityEngine.GameObject powerEffect;
    private UnityEngine.GameObject points1;
    private UnityEngine.GameObject points2;
    private UnityEngine.GameObject ouch;
    private UnityScript.Lang.Array audioSources;
    private UnityEngine.AudioSource bark;
    private UnityEngine.AudioSource bang;
    /// <summary>
    /// Points a catch is worth: 2 by default, dropped to 1 once a plain object has touched the
    /// ground, which also selects the Points1 popup over Points2.
    /// </summary>
    private int pointValue;
    /// <summary>
    /// Set on the first contact with the dog or crush location, even for hazard tags that score
    /// nothing; every later collision is then ignored.
    /// </summary>
    private bool killed;
    public KillBox() => pointValue = 2;
    public virtual void Start()
    {
        points1 = UnityEngine.Resources.Load("prefab/Points1Obj", typeof(UnityEngine.GameObject)) as UnityEngine.GameObject;
        points2 = UnityEngine.Resources.Load("prefab/Points2Obj", typeof(UnityEngine.GameObject)) as UnityEngine.GameObject;
        ouch = UnityEngine.Resources.Load("prefab/hurt", typeof(UnityEngine.GameObject)) as UnityEngine.GameObject;
        powerEffect = UnityEngine.Resources.Load("prefab/flamedObj", typeof(UnityEngine.GameObject)) as UnityEngine.GameObject;
        progress = UnityEngine.GameObject.FindWithTag("progress");
        audioSources = (UnityScript.Lang.Array)UnityEngine.GameObject.FindWithTag("MainCamera").GetComponents(typeof(UnityEngine.AudioSource));
        // Bark and bang come from fixed slots 1 and 4 of the main camera's AudioSource list; with
        // no sources at all both stay null and the sound steps are skipped.
        bark = audioSources.length <= 0 ? null : audioSources[1] as UnityEngine.AudioSource;
        bang = audioSources.length <= 0 ? null : audioSources[4] as UnityEngine.AudioSource;
        StartCoroutine_Auto(KillSelf());
    }
    public virtual void Update()
    {
    }
    public virtual void StopRotation()
    {
    }
    /// <summary>
    /// Lifetime cap: an object that hits nothing decisive is removed ten seconds after Start,
    /// without the effect. Unity stops a behaviour's coroutines when its object is destroyed, so an
    /// earlier removal cancels this timer.
    /// </summary>
    public virtual System.Collections.IEnumerator KillSelf()
    {
        yield return new UnityEngine.WaitForSeconds(10f);
        StartCoroutine_Auto(destroyObject(gameObject, false));
    }
    /// <summary>
    /// Returning IEnumerator makes Unity run this handler as a coroutine, which lets the ground
    /// branches wait before removal.
    /// </summary>
    public virtual System.Collections.IEnumerator OnCollisionEnter(UnityEngine.Collision other)
    {
        if (killed)
            yield break;
        if (other.gameObject.name == "dog" || other.gameObject.name == "crushLocation")
            killed = true;
        if (other.gameObject.name == "dog" || other.gameObject.name == "crushLocation")
            if (gameObject.tag != "tire" && gameObject.tag != "bad" && gameObject.tag != "waste" && gameObject.tag != "poke")
            {
                // Random.Range with ints excludes the upper bound, so the popup tilts by 0 to 9
                // degrees.
                UnityEngine.GameObject points_obj = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(pointValue != 1 ? points2 : points1, transform.position, UnityEngine.Quaternion.Euler(transform.rotation.eulerAngles.x, 0f, 0f));
                points_obj.transform.Rotate(UnityEngine.Vector3.back * UnityEngine.Random.Range(0, 10));
                // Disabling the collider at once stops further contacts during the one-second
                // effect delay.
                gameObject.GetComponent<UnityEngine.Collider>().enabled = false;
                StartCoroutine_Auto(destroyObject(gameObject, true));
                // Example: a fresh object broadcasts twice; one that touched the ground first
                // broadcasts once.
                for (int i = 0; i < pointValue; i++)
                    progress.BroadcastMessage("IncreaseProgressValue");
                // Bark is only restarted when not already playing, so rapid catches don't cut it
                // off; its pitch is randomized between 1.1 and 1.4.
                if (bark != null && !bark.isPlaying)
                {
                    bark.pitch = UnityEngine.Random.Range(1.1f, 1.4f);
                    bark.Play();
                }
                yield break;
            }
        // A ground object tagged powerup scores ordinary objects like a catch, but does not set
        // killed.
        if (other.gameObject.name == "ground" && other.gameObject.tag == "powerup")
            if (gameObject.tag != "tire" && gameObject.tag != "bad" && gameObject.tag != "waste" && gameObject.tag != "poke" && gameObject.tag != "dynomite")
            {
                UnityEngine.GameObject points_obj = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(pointValue != 1 ? points2 : points1, transform.position, UnityEngine.Quaternion.Euler(transform.rotation.eulerAngles.x, 0f, 0f));
                points_obj.transform.Rotate(UnityEngine.Vector3.back * UnityEngine.Random.Range(0, 10));
                gameObject.GetComponent<UnityEngine.Collider>().enabled = false;
                StartCoroutine_Auto(destroyObject(gameObject, true));
                for (int i = 0; i < pointValue; i++)
                    progress.BroadcastMessage("IncreaseProgressValue");
                if (bark != null && !bark.isPlaying)
                {
                    bark.pitch = UnityEngine.Random.Range(1.1f, 1.4f);
                    bark.Play();
                }
            }
            else
            {
                // Hazard tags hitting a powerup ground get, if the flame prefab loaded, a flame
                // parented to the object, one progress step and a one-point popup. They are then
                // launched upward at 40 units and removed half a second later.
                if (powerEffect)
                {
                    UnityEngine.GameObject go = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(powerEffect, transform.position, transform.rotation);
                    go.transform.parent = gameObject.transform;
                    progress.BroadcastMessage("IncreaseProgressValue");
                    UnityEngine.GameObject points_obj = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(points1, transform.position, UnityEngine.Quaternion.Euler(transform.rotation.eulerAngles.x, 0f, 0f));
                    points_obj.transform.Rotate(UnityEngine.Vector3.back * UnityEngine.Random.Range(0, 10));
                }
                GetComponent<UnityEngine.Rigidbody>().velocity = new UnityEngine.Vector3(0f, 40f, 0f);
                if (bang != null)
                {
                    bang.pitch = UnityEngine.Random.Range(1.4f, 2f);
                    bang.Play();
                }
                yield return new UnityEngine.WaitForSeconds(0.5f);
                StartCoroutine_Auto(destroyObject(gameObject, false));
            }
        else if (other.gameObject.name == "ground" && gameObject.tag == "powerup")
        {
            // An object itself tagged powerup vanishes a second after landing, without the effect.
            yield return new UnityEngine.WaitForSeconds(1f);
            StartCoroutine_Auto(destroyObject(gameObject, false));
        }
        else if (other.gameObject.name == "ground" && gameObject.tag != "badbox" && gameObject.tag != "poke" && gameObject.tag != "dynomite")
            if (gameObject.tag == "bad")
                StartCoroutine_Auto(destroyObject(gameObject, true));
            else if (gameObject.tag == "tire")
            {
                // Tires linger half a second on the ground before exploding with the effect, while
                // bad objects explode at once.
                yield return new UnityEngine.WaitForSeconds(0.5f);
                StartCoroutine_Auto(destroyObject(gameObject, true));
            }
            else if (gameObject.tag == "waste")
            {
                yield return new UnityEngine.WaitForSeconds(1f);
                StartCoroutine_Auto(destroyObject(gameObject, false));
            }
            else
            {
                // A plain object that lands becomes worth one point. If the dog reaches it during
                // the one-second wait, it scores the Points1 popup and a single progress step.
                pointValue = 1;
                yield return new UnityEngine.WaitForSeconds(1f);
                StartCoroutine_Auto(destroyObject(gameObject, false));
            }
        else if (other.gameObject.name == "ground" && gameObject.tag == "dynomite")
            StartCoroutine_Auto(destroyObject(gameObject, true));
        else if (other.gameObject.name == "ground" && gameObject.tag == "poke")
        {
            // Kinematic freezes the poke where it landed for its final second. Badbox objects have
            // no ground branch and remain until a catch or the timeout.
            gameObject.GetComponent<UnityEngine.Rigidbody>().isKinematic = true;
            yield return new UnityEngine.WaitForSeconds(1f);
            StartCoroutine_Auto(destroyObject(gameObject, false));
        }
    }
    /// <summary>
    /// Explode is broadcast to this behaviour's own object and its children, not to obj. showEffect
    /// is boxed and converted with the Boo runtime's truth test. When it is true, the object is
    /// hidden and made non-solid, playEffect is shown, and destruction waits one second.
    /// </summary>
    public virtual System.Collections.IEnumerator destroyObject(object obj, object showEffect)
    {
        UnityEngine.GameObject delayObj = obj as UnityEngine.GameObject;
        BroadcastMessage("Explode");
        if (Boo.Lang.Runtime.RuntimeServices.ToBool(showEffect))
        {
            delayObj.GetComponent<UnityEngine.Renderer>().enabled = false;
            delayObj.GetComponent<UnityEngine.Collider>().enabled = false;
            if (playEffect != null)
                playEffect.SetActive(true);
            yield return new UnityEngine.WaitForSeconds(1f);
        }
        UnityEngine.Object.Destroy(delayObj);
    }
}
