/*
 * Spins an object about its forward axis at a random speed and direction chosen at Start, and can
 * tint its sprite with one of five random colours. The spin stops after a set number of turns when
 * stopRotation is on, or at any time through StopRotation.
 */
using UnityEngine;

public class StartRotation : MonoBehaviour 
{
    public bool randomizeColours;
    public tk2dSprite sprite;

	protected bool isRotating = true;
    protected int randomRotation;
    protected int randomSpeed;
    public bool stopRotation;

    public float rotations = 1f;

    private float currentRotations = 0;

	// Use this for initialization
	void Start () 
	{
        // Integer Random.Range excludes the maximum, so both values are 1 to 9. A direction value
        // of 1 to 4 picks one way and 5 to 9 the other, and the speed value gives 10 to 90 degrees
        // per second.
        randomRotation = Random.Range(1, 10);
        randomSpeed = Random.Range(1, 10);

        if (randomizeColours == true)
        {
            // Gives 1 to 5, each mapped to a colour below.
            int colour = Random.Range(1, 6);

            switch (colour)
            {
                case 1:
                    sprite.color = Color.magenta;
                    break;
                case 2:
                    sprite.color = Color.green;
                    break;
                case 3:
                    sprite.color = Color.red;
                    break;
                case 4:
                    sprite.color = Color.white;
                    break;
                case 5:
                    sprite.color = Color.yellow;
                    break;
                default:
                    sprite.color = Color.white;
                    break; 
                
            }
        }
	}

    public void StopRotation()
    {
        // Halts spinning whatever stopRotation says, and the turn count stops growing too.
        isRotating = false;
    }
	
	// Update is called once per frame
    void Update() 
    {
        // currentRotations counts full turns as degrees over 360. At speed 9 (90 degrees per
        // second) it grows by 0.25 per second, so with rotations at 1 the spin stops after just
        // over 4 s.
        if (stopRotation && currentRotations > rotations)
        {
            return;
        }

		if (isRotating == true)
		{
            if (randomRotation < 5)
            {
                transform.Rotate(Vector3.forward, 10 * Time.deltaTime * randomSpeed);
            }
            else
            {
                transform.Rotate(-Vector3.forward, 10 * Time.deltaTime * randomSpeed);
            }
            currentRotations += 10 * Time.deltaTime * randomSpeed / 360f;
		}
	}
}
