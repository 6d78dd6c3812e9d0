/*
 * Tracks mouse and finger contacts as UserTouch objects in a static dictionary keyed by finger id,
 * with -1 for the mouse, and turns them into taps, moves, zoom deltas and OnTouched messages. Each
 * frame UpdateTouches first registers contacts that have just begun. It then raycasts the
 * beginning contacts against the registered touchables and messages the nearest hit. Finally it
 * refreshes every tracked contact's phase and position and detaches the ones that ended. The mouse
 * derives its phase from a short history of position samples, while fingers copy the phase Unity
 * reports; Initialize sets the effect prefab and clears the registries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// This class creates UserTouch objects from native UnityEngine.Touch records and from mouse clicks.

public class UserTouch {

    public Vector2 deltaScreenPosition;
    public float deltaTime;
    /** will be -1 if mouse used for input.*/
    public int fingerId;
    public Vector2 screenPosition;
    public int tapCount;
    public TouchPhase phase;
    /// <summary>
    /// Taken from nextInstanceId only when this object is registered; it stays -1 for throwaway
    /// objects built for an already tracked finger or an excluded point.
    /// </summary>
    public int instanceid = -1;
    internal GameObject myEffect;
    /// <summary>
    /// History of earlier screen positions, trimmed by CleanPositions and appended by
    /// UpdateTouches, and read by EvaluateMovement and previousPosition.
    /// </summary>
    private List<SpaceTime> positions = new List<SpaceTime>();
	/// <summary>
	/// Set once this contact has delivered an OnTouched, so a contact in Began triggers at most one
	/// touchable.
	/// </summary>
	private bool spentForTouchable;

	/// <summary>
	/// The mouse always uses key -1, so at most one mouse contact is tracked at a time.
	/// </summary>
	internal static Dictionary<int, UserTouch> touchInstances = new Dictionary<int, UserTouch>();
    static internal GameObject touchParticleEffectPrefab;


    /// <summary>
    /// Builds the mouse contact from the left button. On the first press after a release (mouseUp),
    /// the baseline position and time are reset to the current ones, so the deltas start at zero.
    /// The contact registers under -1 only if that key is free. With the button up it only sets
    /// mouseUp and stays unregistered.
    /// </summary>
    public UserTouch() {
        if (Input.GetMouseButton(0)) {
            if (mouseUp) {
                previousMousePosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                previousMouseDownTime = Time.time;
            }
            deltaScreenPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y) - previousMousePosition;
            deltaTime = Time.time - previousMouseDownTime;
            fingerId = -1;
            screenPosition = Input.mousePosition;
            if (!IsExcluded(screenPosition)) {
                tapCount = 0;
                phase = TouchPhase.Began;
                if (!touchInstances.ContainsKey(fingerId)) {
                    instanceid = nextInstanceId++;
                    touchInstances.Add(fingerId, this);
                }
            }
        } else {
            mouseUp = true;
        }
    }

    /// <summary>
    /// When the point lies in an excluded area only screenPosition is set. A finger id not yet
    /// tracked is registered with phase Began and tapCount 0, whatever Unity reported; an already
    /// tracked finger yields an unregistered copy.
    /// </summary>
    public UserTouch(Touch t) {
        screenPosition = t.position;
        if (!IsExcluded(screenPosition)) {
            tapCount = t.tapCount;
            phase = t.phase;
            deltaScreenPosition = Vector2.zero;
            deltaTime = t.deltaTime;
            fingerId = t.fingerId;
            screenPosition = t.position;
            if (!touchInstances.ContainsKey(fingerId)) {
                phase = TouchPhase.Began;
                instanceid = nextInstanceId++;
                tapCount = 0;
                touchInstances.Add(fingerId, this);
            }
        }
    }


    /// <summary>
    /// A screen position stamped with Time.time. A sample more than timediff (0.5 s) away counts as
    /// stale, and a distance over spacediff (1 unit) counts as movement.
    /// </summary>
    class SpaceTime {
        public const float timediff = 0.5F;
        public const float spacediff = 1F;
        public Vector2 space;
        public float time;

        public SpaceTime(Vector2 pt) {
            this.time = Time.time;
            this.space = pt;
        }

        public bool MaterialMovement(Vector2 point) {
            if (Vector2.Distance(this.space, point) > spacediff) {
                return true;
            }
            return false;
        }

        public Boolean Obsolete(float t) {
            return Mathf.Abs(t - time) > timediff;
        }

        /// <summary>
        /// Walks sample pairs from newest to oldest. Any pair more than spacediff apart gives
        /// Moved. If the newest pair did not move but its older sample is stale, the result is
        /// Ended; otherwise it is Stationary. For samples at (0,0), (0,0), (5,0) the newest pair is
        /// 5 apart, so the result is Moved. With (0.5,0) last, nothing exceeds 1, and while the
        /// middle sample is under 0.5 s old the result is Stationary. Zero or one sample gives
        /// Stationary.
        /// </summary>
        public static TouchPhase EvaluateMovement(List<SpaceTime> route) {

            TouchPhase outcome = TouchPhase.Stationary;

            for (int i = route.Count - 2; i >= 0; i--) {

                if (route[i].MaterialMovement(route[i + 1].space)) {
                    outcome = TouchPhase.Moved;
                    break;
                } else {
                    if ((i == route.Count - 2) && route[i].Obsolete(Time.time)) { // same as latest point;
                        outcome = TouchPhase.Ended;
                        break;
                    }
                }
            }

            // A stale newest sample overrides any earlier result with Ended.
            if ((route.Count > 0) && route[route.Count - 1].Obsolete(Time.time)) {
                outcome = TouchPhase.Ended;
            }


            return outcome;
        }

        public override string ToString() {
            return "(space=" + space.ToString() + ", time=" + time.ToString() + ")";
        }

    }




    /// <summary>
    /// Ids start at 128 and grow by one per registered contact, so they never equal the -1 that
    /// unset instanceid and lastInstanceId fields hold.
    /// </summary>
    static internal int nextInstanceId = 128;
    /// <summary>
    /// True since the button was released. The mouse constructor uses it to restart the delta
    /// baseline, and UpdateTouches uses it to count only one tap per release.
    /// </summary>
    static internal bool mouseUp = true;

	/// <summary>
	/// Position and time of the last frame the button was held; mouse deltas are measured from
	/// these.
	/// </summary>
	static internal Vector2 previousMousePosition;
    static internal float previousMouseDownTime;

    /// <summary>
    /// Pairs a GameObject that receives OnTouched with the instanceid of the last contact that
    /// triggered it, so the same contact cannot trigger it twice.
    /// </summary>
    public class Touchable {
		public GameObject gameObject;
		public int lastInstanceId = -1;
		public Touchable(GameObject gameObject) {
			this.gameObject = gameObject;
		}
	}


	private static List<Touchable> touchables = new List<Touchable>();
	private static List<Rect> excludedAreas = new List<Rect>();



    /*/
     * In general, touch screen related events are handled by the UserTouch static class. This class analyzes  UserInput 
     * events to take into account state of objects within the user's frustrum.
     */
    public static void Initialize(GameObject _touchParticleEffectPrefab) {

		Input.multiTouchEnabled = true;
		// With touch-to-mouse simulation off, a finger is seen only through Input.touches and not
		// also as the -1 mouse contact.
		Input.simulateMouseWithTouches = false;
	
		// Only the registries are cleared here; tracked contacts survive until Reset.
		touchables.Clear();
		excludedAreas.Clear();
        touchParticleEffectPrefab = _touchParticleEffectPrefab;
    }

    public bool pressed {
        get { return phase == TouchPhase.Stationary; }
    }

    /// <summary>
    /// UpdateTouches appends the position before refreshing screenPosition, so the second-newest
    /// sample is the position from two updates back. With fewer than two samples the current
    /// position is returned, so a fresh contact shows no movement.
    /// </summary>
    public Vector2 previousPosition {
        get {
            if (positions.Count > 1) {
                return positions[positions.Count - 2].space;
            }
            return this.screenPosition;
        }
    }



    /// <summary>
    /// A contact counts as new only when the dictionary now holds that very object. If several
    /// fingers are new, the last one wins. The mouse is tried only when no finger is new and no
    /// mouse contact is tracked. Only the returned contact spawns an effect; other fingers
    /// registered in the same call keep myEffect null.
    /// </summary>
    public static UserTouch GetAnyNew() {
		UserTouch utOut = null;
		foreach (Touch t in Input.touches) {
			UserTouch tt = new UserTouch(t);
			if (touchInstances.ContainsKey(tt.fingerId) && touchInstances[tt.fingerId] == tt)
				utOut = tt;
		}
		if (utOut == null && (!touchInstances.ContainsKey(-1))) {
			UserTouch tt = new UserTouch();
			if (touchInstances.ContainsKey(-1))
				utOut = tt;
		}
        if (utOut != null) {
            utOut.FireParticles();
        }
		return utOut;
    }

    /** Returns a UserTouch if the screen has been touched or another instance is awaiting its Ended event.*/
    public static UserTouch GetAny() {
        // Returns whichever contact the dictionary enumerates first, or null when none is tracked.
        foreach (UserTouch v in touchInstances.Values) {
            return v;
        }
        return null;
    }

    internal void CleanPositions() {
        // Keeps the 15 newest samples; UpdateTouches appends one right after, so a history holds
        // at most 16.
        while (positions.Count > 15) {
            positions.RemoveAt(0);
        }
    }

    /** True if screen touch ended/finger stopped touching the screen.*/
    public Boolean Ended() {
        // The check is keyed by fingerId, so an old object reports false again if a later contact
        // registers the same finger id.
        return !touchInstances.ContainsKey(this.fingerId);
    }

    /** Returns the number of taps since the screen touch originated.*/
    public int Taps() {
        return tapCount;
    }

    public bool IsHeldDown() {
        return this.phase == TouchPhase.Stationary;
    }

    public static void UpdateTouches() {
        // New contacts are registered first, so a touch that begins this frame is tested against
        // touchables while its phase is still Began. The refresh below then replaces that phase.
        GetAnyNew();

		// Destroyed objects are removed after the loop, because removing from touchables while
		// enumerating it would throw. The same entry may be listed more than once, and List.Remove
		// tolerates that.
		List<Touchable> toRemove = new List<Touchable>();
		Boolean isTouched = false;

		Touchable nearDetectedTouchable = null;
		UserTouch nearDetectingTouch = null;
		// Across all beginning contacts, touchables and cameras, only the hit closest to its
		// camera wins, so at most one OnTouched is sent per frame.
		float minDist = float.MaxValue;
        foreach (UserTouch t in touchInstances.Values)   {
            if (t.phase == TouchPhase.Began && !t.spentForTouchable) {
                foreach (Touchable tt in touchables) {
                    // A destroyed GameObject tests false here.
                    if (tt.gameObject) {
                        if (tt.gameObject.activeInHierarchy == false)
                            continue;
						if (tt.lastInstanceId == t.instanceid)
							continue;
                        foreach (Camera c in Camera.allCameras) {
                            Ray ray = c.ScreenPointToRay(t.screenPosition);
                            RaycastHit[] hits = Physics.RaycastAll(ray, 1024);
                            for(int i = 0; i < hits.Length; i++) {
                                if (hits[i].collider.gameObject == tt.gameObject) {
                                    // The distance is measured to the object's transform position,
                                    // not to the hit point.
                                    float d = Vector3.Distance(c.transform.position, hits[i].collider.gameObject.transform.position);
                                    if (d < minDist) {
                                        isTouched = true;
                                        nearDetectedTouchable = tt;
                                        nearDetectingTouch = t;
                                        minDist = d;
                                    }
                                }
                            }
                        }
                    }
                    else {
                        toRemove.Add(tt);
                    }
                }
            }
        }
        if(isTouched) {
            // Recording the contact's id and marking the contact as spent stop a repeated
            // OnTouched while it remains in Began.
            nearDetectedTouchable.lastInstanceId = nearDetectingTouch.instanceid;
            nearDetectedTouchable.gameObject.SendMessage("OnTouched");
            nearDetectingTouch.spentForTouchable = true;
        }
		
        foreach (Touchable a in toRemove) {
            touchables.Remove(a);
        }

        // Iterates over a copy because Detach removes entries from touchInstances inside the loop.
        Dictionary<int, UserTouch> temp = new Dictionary<int, UserTouch>(touchInstances);
        foreach (int i in temp.Keys) {

            UserTouch cur = touchInstances[i];

            cur.CleanPositions();
            // The sample is taken before this frame's update, so EvaluateMovement sees movement
            // one update late.
            cur.positions.Add(new SpaceTime(cur.screenPosition));

            if (cur.fingerId == -1) { // caused by mouse

                // While the button is held, the deltas use the last held frame as baseline, and
                // then this frame becomes the new baseline.
                if (Input.GetMouseButton(0)) {

                    cur.screenPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                    cur.deltaScreenPosition = cur.screenPosition - UserTouch.previousMousePosition;
                    cur.deltaTime = Time.time - UserTouch.previousMouseDownTime;
                    cur.phase = SpaceTime.EvaluateMovement(cur.positions);
                    UserTouch.mouseUp = false;

					UserTouch.previousMouseDownTime = Time.time;
					UserTouch.previousMousePosition = cur.screenPosition;

				} else {
                    // On release, a drag ends the contact instead of counting as a tap. A still
                    // release adds one tap, only on the first released frame, because mouseUp is
                    // set right after. Two quick clicks on one spot keep the -1 contact alive and
                    // raise tapCount to 2.
                    cur.phase = SpaceTime.EvaluateMovement(cur.positions);

                    switch (cur.phase) {
                        case TouchPhase.Moved:
                            cur.phase = TouchPhase.Ended; // untap it
                            break;
                        case TouchPhase.Stationary:
                            if (!UserTouch.mouseUp) {
                                cur.tapCount += 1;
                            }
                            break;
                        case TouchPhase.Ended:
                            break;
                        default:
                            break;
                    }
                    UserTouch.mouseUp = true;

					// The contact lingers after release so that a further click can add a tap, and
					// it ends once 0.5 s have passed since the button was last held.
					if (Time.time - UserTouch.previousMouseDownTime > SpaceTime.timediff)  {
						cur.phase = TouchPhase.Ended;
					}

                }

            } else {

                int touchIndex = 0;
                // When this finger is missing from this frame's touches, touchIndex ends at the
                // array length and the contact is ended.
                for (; touchIndex < Input.touches.Length; touchIndex++) {
                    if (Input.touches[touchIndex].fingerId == cur.fingerId) {
                        break;
                    }
                }

                if (touchIndex >= Input.touches.Length) {
                    cur.phase = TouchPhase.Ended;
                } else {
                    cur.phase = Input.touches[touchIndex].phase;
                }


                switch (cur.phase) {
                    case TouchPhase.Ended:
                    case TouchPhase.Canceled:
                        break;
                    case TouchPhase.Began:
                        break;
                    case TouchPhase.Moved:
                    case TouchPhase.Stationary:
                        // touchIndex is valid here, since only a found finger can carry Moved or
                        // Stationary.
                        cur.deltaScreenPosition = Input.touches[touchIndex].position - cur.screenPosition;
                        cur.deltaTime = Input.touches[touchIndex].deltaTime;
                        cur.screenPosition = Input.touches[touchIndex].position;
                        cur.tapCount = Input.touches[touchIndex].tapCount;
                      
                        break;
                }


            }

            // A contact inside an excluded area is ended like a lifted finger.
            if (IsExcluded(cur.screenPosition)) {
                cur.phase = TouchPhase.Ended;
            }

            // Ended and Canceled contacts are detached this frame, which destroys their effect;
            // moving contacts drag their effect along.
            switch (cur.phase) {
                case TouchPhase.Ended:
                case TouchPhase.Canceled:
                    UserTouch.Detach(i);
                    break;
                case TouchPhase.Moved:
                    cur.MoveParticles();
                    break;
                case TouchPhase.Stationary:
                    break;
            }
        }
    }

    /// <summary>
    /// Destroys the effect, removes the contact and empties its history. The object keeps its last
    /// field values, and Ended() on it returns true.
    /// </summary>
    private static void Detach(int i) {
        UserTouch cur = touchInstances[i];
        cur.ShutDownParticles();
        touchInstances.Remove(i);
        cur.positions.Clear();
    }

	public static void RegisterTouchable(GameObject g) {
		// Registration does not check for duplicates; entries whose object is destroyed are pruned
		// by UpdateTouches.
		touchables.Add(new Touchable(g));
	}

	public static void ExcludeScreenArea(Rect rect) {
		// Rectangles are in screen coordinates and are cleared only by Initialize.
		excludedAreas.Add(rect);
	}

	public static Boolean IsExcluded(Vector2 xy) {		
		foreach (Rect r in excludedAreas)
			if (r.Contains(xy))
				return true;
		return false;
	}

    private void FireParticles() {

        // The effect starts with screen x and y mapped onto world x and z. It stays inactive until
        // MoveParticles places it on a Moved frame.
        myEffect = GameObject.Instantiate(touchParticleEffectPrefab, new Vector3(this.screenPosition.x, 0F, this.screenPosition.y), Quaternion.identity) as GameObject;
        this.myEffect.SetActive(false);
    }

    /// <summary>
    /// Places the effect at the raycast hit nearest the main camera within 1024 units. With no hit,
    /// near keeps its default value, whose point is the zero vector.
    /// </summary>
    private void MoveParticles() {
        Vector3 vt = new Vector3(this.screenPosition.x, this.screenPosition.y, 0F);
        Ray ray = Camera.main.ScreenPointToRay(vt);
        RaycastHit[] hits = Physics.RaycastAll(ray, 1024);

        float mind = float.MaxValue;
        RaycastHit near = new RaycastHit();
        for (int i = 0; i < hits.Length; i++) {
            float d = Vector3.Distance(Camera.main.transform.position, hits[i].point);
            if (d < mind) {
                mind = d;
                near = hits[i];
            }
        }
        if (this.myEffect) {
            this.myEffect.transform.position = near.point;
            this.myEffect.SetActive(true);
        }
    }

    private void ShutDownParticles() {
        GameObject.Destroy(myEffect);
    }


    public override string ToString() {
        string rc = string.Empty;
        string nl = "\n";
        rc += nl + "deltaScreenPosition=" + deltaScreenPosition.ToString() + nl;
        rc += "deltaTime=" + deltaTime + nl;
        rc += "fingerId=" + fingerId + nl;
        rc += "screenPosition=" + screenPosition + nl;
        rc += "tapCount=" + tapCount + nl;
        rc += "phase=" + phase.ToString() + nl;
        rc += "instanceid=" + instanceid + nl;
        return rc;
    }

    /// <summary>
    /// Debug text: Unity's raw touch count followed by each tracked contact.
    /// </summary>
    public static string Dump() {
        string rc = string.Empty;
        rc += "Touches:" + Input.touchCount + "\n";
        foreach (UserTouch i in touchInstances.Values) {
            rc += i.ToString() + "\n";
        }
        return rc;
    }


    /** Returns an indication of how to 'zoom' scenery. If two touches are in touchInstances, the change in their
     * distance is determined: positive if they moved closer together, negative if they moved apart.
     * If two touches are not in touchInstances, returns zero.
     * */
    public static float GetZoomDelta() {

        float s = 0;

        if (touchInstances.Count == 2) {
            Boolean first = true;

            UserTouch t1 = null;
            UserTouch t2 = null;

            // The two contacts come in enumeration order, and swapping them changes neither
            // distance.
            foreach (UserTouch t in touchInstances.Values) {
                if (first) {
                    t1 = t;
                    first = false;
                } else {
                    t2 = t;
                }
            }

            Vector2 before1 = t1.previousPosition;
            Vector2 now1 = t1.screenPosition;

            Vector2 before2 = t2.previousPosition;
            Vector2 now2 = t2.screenPosition;

            float d1 = Vector2.Distance(before1, before2);
            float d2 = Vector2.Distance(now1, now2);

            // Previous positions 100 apart and current ones 80 apart give 20, a pinch together.
            s = d1 - d2;
        }
        return s;
    }

    /// <summary>
    /// Destroys the effects and clears the tracked contacts and touchables, but keeps the excluded
    /// areas and the static mouse state.
    /// </summary>
    public static void Reset()
    {
        foreach (UserTouch t in touchInstances.Values) {
            t.ShutDownParticles();
        }
        touchInstances.Clear();
        touchables.Clear();
    }
}
