/*
 * Measures wall-clock time against a threshold in milliseconds: a constructor sets msecs,
 * startTime is taken at creation, HasTriggered and Completion compare DateTime.Now against it, and
 * Reset restarts the count.
 */
using System;

public class Timer {

    public DateTime startTime = DateTime.Now;

    public float msecs = 200.0F;

    public Timer(float ms, bool useSpeedFactor) {
        if (useSpeedFactor) {
            // GetSpeedFactor returns 1, so this division leaves ms unchanged.
            this.msecs = ms / GetSpeedFactor();
        }
        else {
            this.msecs = ms;
        }
    }

	public Timer(float ms, bool addRandomness, bool useSpeedFactor) {
		// With addRandomness, adds a random extra below half of ms: 200 gives a value from 200 up to just under 300.
		this.msecs = ms + (addRandomness ? (float) (new Random().NextDouble() * (ms / 2.0)) : 0f);
		if (useSpeedFactor) {
            this.msecs = this.msecs / GetSpeedFactor();
        }
	}

	
	public bool HasTriggered {
        get {
            Boolean hasTriggered = false;
            // The comparison is strict, so exactly msecs elapsed does not trigger yet.
            if (DateTime.Now.Subtract(startTime).TotalMilliseconds > msecs) {
                hasTriggered = true;
            }
            return hasTriggered;
        }
    }

    public void Reset() {
        startTime = DateTime.Now;
    }


	static private float GetSpeedFactor() {
	    float speed = 1f;
        return speed;
    }

    public float Completion {
        get {
            // The ratio passes 1 once the timer has triggered: 300 ms elapsed on a 200 ms timer
            // gives 1.5.
            return (float) (DateTime.Now.Subtract(startTime).TotalMilliseconds / msecs);
        }
    }
}
