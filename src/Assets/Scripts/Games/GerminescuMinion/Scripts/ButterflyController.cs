/*
 * Flies the object endlessly between random points in the minX–maxX, minY–maxY rectangle. Each leg
 * picks a destination, rotates toward it, sets the sprite's vertical flip from the new angle, and
 * moves there at linear speed, starting the next leg when it arrives.
 */
using UnityEngine;
using DG.Tweening;
using EduUtils.Visual;

public class ButterflyController : MonoBehaviour {
    Transform thisTransform;
    SpriteRenderer thisSpriteRenderer;

    TimeCalculator timeCalc;

    public float minX = -10f;
    public float maxX = 10f;
    public float minY = -5f;
    public float maxY = 5f;

    public float timeCalcSpeed = 0.5f;
	// Use this for initialization
	void Awake () {
        thisTransform = transform;
        thisSpriteRenderer = gameObject.GetComponent<SpriteRenderer>();
        
    }

    void Start() {
        // StartMoving needs timeCalc for every leg, so it must be created before the first call.
        timeCalc = new TimeCalculator(1.0f, timeCalcSpeed);
        StartMoving();
    }
	
    void StartMoving() {
        Vector3 randomDestination = new Vector3(Random.Range(minX, maxX), Random.Range(minY, maxY), 0.0f);
        thisTransform.LookAt2D(randomDestination);

        // Angles in [0,90) or [270,360) point rightward and clear flipY; for example, z = 180
        // points left and sets it.
        if ((thisTransform.rotation.eulerAngles.z >= 0.0f && thisTransform.rotation.eulerAngles.z < 90.0f) || 
            (thisTransform.rotation.eulerAngles.z >= 270.0f && thisTransform.rotation.eulerAngles.z < 360.0f)) {
            if (thisSpriteRenderer.flipY == true) {
                thisSpriteRenderer.flipY = false;
            }
        } else {
            if (thisSpriteRenderer.flipY == false) {
                thisSpriteRenderer.flipY = true;
            }
        }

        float flyingTime = timeCalc.calcTime(thisTransform.position, randomDestination);
        // Each finished move calls StartMoving again, so the loop never stops on its own.
        thisTransform.DOMove(randomDestination, flyingTime).SetEase(Ease.Linear).OnComplete(() => { //OnCompleteMove
            StartMoving();
        });
    } 
}
