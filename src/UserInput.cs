/*
 * Unity component that hands the touch effect prefab to UserTouch on Awake, updates touches every
 * frame and counts frames in round.
 */
using UnityEngine;
using AnimationOrTween;

public class UserInput : MonoBehaviour {

    public GameObject touchEffect; 

    public static int round = 0;

    void Awake() {

        UserTouch.Initialize(touchEffect);

    }

    // Update is called once per frame
    void Update () {
        UserTouch.UpdateTouches();
    }

    
    public void LateUpdate () {
        round++;

    }
}
