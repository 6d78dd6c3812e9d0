/*
 * Runs a guided body scan in Unity. It steps through a list of steps, each giving a camera pose, a
 * highlight marker ("sparkle") and a duration, and plays timed narration and UI buttons along the
 * way. The list is one of several hard-coded scans, or one supplied by a PainfulThoughts
 * component. Start picks the exercise, list and session length from static Program settings,
 * PrepareBodyScan or PreparePainfulThoughts set up the figures, buttons and narration folder, and
 * Run builds the play order and starts at its first position. Each frame, Update drives a small
 * state machine (timed play, one-step skips, waiting on narration, pause) and eases the camera and
 * sparkle toward the current step. SetIp is the single place that changes the current position and
 * starts each step's ting and narration, which may switch the state to Narrating until
 * MaybeClearNarration hands it back to Playing. When frozeon is set, most methods return at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// This script organizes and sequences the body scan meditation exercise.

public class BodyScanProgram : MonoBehaviour {
    private const float cameraMoveTime = 0.5f; // Per step in the body scan, this many seconds are devoted to camera movement at the beginning of the step

    /// <summary>
    /// Start chooses PainfulThoughts only when Program.scanProgramNumber is 10; every other number
    /// gives BodyScan.
    /// </summary>
    public enum Exercise {
        BodyScan,
        PainfulThoughts
    };

    /// <summary>
    /// Set once in Start; Run reads it to pick which figure's Sparkle child acts as the marker.
    /// </summary>
    private Exercise exercise;

    /// <summary>
    /// Read in Update when the last position's time runs out: true calls quit, which loads scene 0;
    /// false calls ReRun, which starts the same step list over, reshuffled when Program.random is
    /// set.
    /// </summary>
    public bool exitWhenCompleted = true;

    /// <summary>
    /// Declared in this class, so it hides the inherited Behaviour.enabled: Unity keeps calling
    /// Update, and Update advances the program only while this field is true. PrepareBodyScan and
    /// Run set it; PreparePainfulThoughts and GetPainfulThoughtsProgram clear it.
    /// </summary>
    public bool enabled = false; // This script does nothing until its enabled
    /// <summary>
    /// When true, Awake skips every lookup so all cached references stay null, and most methods
    /// return immediately; help and closehelp do not check it.
    /// </summary>
    public bool frozeon = false;
    /// <summary>
    /// Length of the camera and sparkle easing in Update: milliseconds since the step started,
    /// divided by this, gives the blend factor, so after 3500 ms the factor reaches 1 and the
    /// easing stops.
    /// </summary>
    public float cameraDriveMsecs = 3500;

    /// <summary>
    /// Step list being played; set by Run and reused by ReRun. It keeps the authored order; the
    /// order of play comes from ips.
    /// </summary>
    private List<Step> currentProgram;
    /// <summary>
    /// Position in the play order, not an index into currentProgram; ips[step] gives that index.
    /// SetIp is the only writer and clamps it to 0..ips.Count-1.
    /// </summary>
    internal int step = 0;
    /// <summary>
    /// Wall-clock start of the current step's timing and of its easing. SetIp and ContinuePlaying
    /// reset it; stay pushes it forward by the length of a pause so paused time is not counted.
    /// </summary>
    private DateTime currentStepStartTime;
    /// <summary>
    /// Written by UpdatePlayPauseButtons whenever the state is Paused; stay subtracts it from the
    /// resume time.
    /// </summary>
    private DateTime pausedAt;

    /// <summary>
    /// Drives the switch in Update. Run resets it to Playing, MaybePlayNarration can turn that into
    /// Narrating, and the back, forward and pause buttons set the others.
    /// </summary>
    private State state = State.Playing;

    // These are buttons and screen elements we want a reference to, to avoid doing tons of GameObject.Find() or similar calls, which allocate memory.

    private GameObject pausebutton;
    private GameObject backbutton;
    private GameObject forwardsbutton;
    /// <summary>
    /// Visible only while paused (UpdatePlayPauseButtons), and hidden outright by
    /// ShowOnlyPlayAndCloseButtons.
    /// </summary>
    private GameObject loopindicator;
    private GameObject playbutton;
    /// <summary>
    /// Its AudioSource doubles as the narration player: MaybePlayNarration loads clips into it, and
    /// stay, MaybeClearNarration and PauseOrContinue pause, check and disable that same source.
    /// </summary>
    private GameObject quitbutton;
    /// <summary>
    /// Figure shown for body scans; its Sparkle child is the marker moved from step to step.
    /// </summary>
    private GameObject bodyscanfemale;
    private GameObject helpsystem;
    /// <summary>
    /// Public, but Awake replaces any value assigned in the Inspector with the result of
    /// GameObject.Find("ThoughtFemale").
    /// </summary>
    public GameObject thoughtfemale;
    /// <summary>
    /// The marker that moves between steps. It is the Sparkle child of whichever figure the
    /// exercise shows, and PrepareBodyScan, PreparePainfulThoughts and Run each look it up again.
    /// </summary>
    private GameObject sparkle;
    /// <summary>
    /// Backing panels found as children of this object; the two layout methods switch them together
    /// with their buttons.
    /// </summary>
    private Transform gobackbackPanel;
    private Transform goforwardsbackpanel;
    private Transform playandpausePanel;
    private Transform quitbuttonbackPanel;
    private Transform playbuttonbackPanel;
    /// <summary>
    /// Component on the PainfulThoughts child; it supplies the painful-thoughts step list and runs
    /// that exercise through Begin and playpainfulthoughts.
    /// </summary>
    private PainfulThoughts painfulThoughts;
    /// <summary>
    /// MouseOrbit on the main camera. Its functioning flag is cleared while a program positions the
    /// camera, and set again by PreparePainfulThoughts.
    /// </summary>
    private MouseOrbit mouseOrbit;

    private string narrationResourceFolder = string.Empty; // The folder in Resources that holds the narration for the current exercise
    /// <summary>
    /// Total session length in minutes. Start maps Program.durationSelectionNumber onto it; any
    /// selection outside 1..5 keeps the default 10.
    /// </summary>
    private int minutes = 10;

    /// <summary>
    /// Play order: ips[i] is the index in currentProgram of the i-th step played. Run fills it with
    /// 0..n-1 and shuffles it when Program.random is set, so shuffling changes the order without
    /// touching the step list.
    /// </summary>
    private List<int> ips = new List<int>();

    /// <summary>
    /// Caches every scene object this class needs, once, before any Start runs. Scene-wide objects
    /// come from GameObject.Find by name; the panels and the PainfulThoughts component are looked
    /// up as children of this object. A missing PainfulThoughts child or playandpausepanel makes
    /// the .gameObject or FindChild access on it fail.
    /// </summary>
    void Awake() {
        if (frozeon) return;

        // GameObject.Find returns only active objects, so each of these must be active in the
        // scene when Awake runs.
        backbutton = GameObject.Find("goback");
        forwardsbutton = GameObject.Find("goforwards");
        loopindicator = GameObject.Find("loopindicator");
        playbutton = GameObject.Find("playbutton");
        quitbutton = GameObject.Find("quitbutton");
        bodyscanfemale = GameObject.Find("BodyScanFemale");
        thoughtfemale = GameObject.Find("ThoughtFemale");
        gobackbackPanel = transform.FindChild("gobackbackpanel");
        goforwardsbackpanel = transform.FindChild("goforwardsbackpanel");
        playandpausePanel = transform.FindChild("playandpausepanel");
        quitbuttonbackPanel = transform.FindChild("quitbuttonbackpanel");
        playbuttonbackPanel = transform.FindChild("playbuttonbackpanel");
        // Needs a child named PainfulThoughts carrying that component; Start and the
        // painful-thoughts methods call into it through this reference.
        painfulThoughts = transform.FindChild("PainfulThoughts").gameObject.GetComponent<PainfulThoughts>();
        // The pause button sits under the play-and-pause panel, so that panel has to be found
        // first.
        pausebutton = playandpausePanel.FindChild("pause").gameObject;
        // Found while still active, because GameObject.Find would miss it once deactivated; help
        // reactivates it later through this cached reference.
        helpsystem = GameObject.Find("helpsystem");
        helpsystem.SetActive(false);

        // With Program.mute set, the scene object's AudioSource is disabled outright; Start
        // separately mutes the camera's source.
        if (Program.mute) GameObject.Find("scene").GetComponent<AudioSource>().enabled = false;

        // Camera.main must exist and carry a MouseOrbit; Run, PrepareBodyScan and
        // PreparePainfulThoughts all write its functioning flag.
        mouseOrbit = Camera.main.GetComponent<MouseOrbit>();

        // The app stops running while unfocused. The 30 fps cap is the value PauseOrContinue
        // restores after dropping to 1 fps.
        Application.runInBackground = false;
        Application.targetFrameRate = 30; // Max frame rate
    }

    /// <summary>
    /// Runs after every Awake, so the cached references are ready. It chooses the exercise and step
    /// list from the static Program settings, sets the session length and prepares the scene. It
    /// then starts the run only if the prepare step left enabled true.
    /// </summary>
    void Start() {
        if (frozeon) return;

        Program.PlaceMe(gameObject);

        exercise = (Program.scanProgramNumber == 10) ? Exercise.PainfulThoughts : Exercise.BodyScan;

        // Mutes the camera's AudioSource to match Program.mute; Awake handles the scene object's
        // source.
        Camera.main.GetComponent<AudioSource>().mute = Program.mute;

        // The selection numbers are not in time order: 1 gives 20 minutes, 2 gives 15, 3 gives 10,
        // 4 gives 30 and 5 gives 25.
        switch (Program.durationSelectionNumber) {
          case 1: minutes = 20; break;
          case 2: minutes = 15; break;
          case 3: minutes = 10; break;
          case 4: minutes = 30; break;
          case 5: minutes = 25; break;
        }

        switch (exercise) {
          case Exercise.BodyScan:
            // Default list first, so a scanProgramNumber outside 1 to 5 still gets the full scan;
            // 10 never reaches this branch.
            theProgram = GetDefaultProgram();
            switch (Program.scanProgramNumber) {
              case 1: theProgram = GetDefaultProgram(); break;
              case 2: theProgram = GetRightLeftScan(); break;
              case 3: theProgram = GetQuickieProgram(); break;
              case 4: theProgram = GetFacialProgram(); break;
              case 5: theProgram = GetUpperBackProgram(); break;
            }
            // Must follow the selection, because PrepareBodyScan divides the session length across
            // theProgram's steps.
            PrepareBodyScan();
            break;
          case Exercise.PainfulThoughts:
            exercise = Exercise.PainfulThoughts;
            // The list comes from the PainfulThoughts component. PreparePainfulThoughts then
            // leaves enabled false, so the check below skips Run and that component drives the
            // exercise after Begin.
            theProgram = GetPainfulThoughtsProgram();
            PreparePainfulThoughts();
            break;
        }

        // True only after PrepareBodyScan; the painful-thoughts path leaves it false, and Run then
        // has to be called from outside.
        if (enabled)
            Run(theProgram);
    }

    /// <summary>
    /// Step list chosen in Start and handed to Run; PrepareBodyScan overwrites its durations in
    /// place.
    /// </summary>
    private List<Step> theProgram;

    /// <summary>
    /// Prepares a body scan. It shows the body-scan figure with its marker, hides the other figure
    /// and takes the camera away from MouseOrbit. It then spreads the session length evenly over
    /// the steps, shows the run buttons, chooses the narration folder and sets enabled so Start
    /// will call Run.
    /// </summary>
    void PrepareBodyScan() {
        if (frozeon) return;

        // Looked up here because the exercise decides which figure's marker is in use; Run looks
        // it up again.
        sparkle = bodyscanfemale.transform.FindChild("Sparkle").gameObject;
        sparkle.SetActive(true);

        // Orbit control is off from here on; Update and PutCameraAndSparklesIntoPlace place the
        // camera directly.
        mouseOrbit.functioning = false;

        bodyscanfemale.SetActive(true);
        thoughtfemale.SetActive(false);

        // Set per-step durations equal to the default per-step length
        int defaultSeconds = (minutes * 60) / theProgram.Count;
        // Integer division drops the remainder. At 10 minutes the 19-step default scan gets 600 /
        // 19 = 31 s per step (589 s in all); with Program.Unlocked the same scan has 57 steps and
        // gets 10 s each (570 s). The 15 s passed to every Step constructor is replaced here, and
        // an empty list would divide by zero.
        foreach (Step s in theProgram)
            s.durationSeconds = defaultSeconds;

        ShowButtons();

        // Narration lives under Resources in a per-language folder; MaybePlayNarration puts the
        // program number in front and a clip number or name after.
        narrationResourceFolder = "bodyscannarration" + Program.languageCode;

        enabled = true;
    }

    /// <summary>
    /// Prepares the painful-thoughts scene. It swaps the figures, hides that figure's marker, hands
    /// the camera to MouseOrbit and shows only play and quit. It then selects the narration folder
    /// and lets the PainfulThoughts component begin. Step durations are left as that component
    /// supplied them, since only PrepareBodyScan rewrites them.
    /// </summary>
    void PreparePainfulThoughts() {
        if (frozeon) return;

        bodyscanfemale.SetActive(false);
        thoughtfemale.SetActive(true);

        sparkle = thoughtfemale.transform.FindChild("Sparkle").gameObject;
        // Hidden until a run starts; Run sets the same marker active again.
        sparkle.SetActive(false);

        // Start disabled
        enabled = false;
        // The user can orbit the camera until Run clears this again.
        mouseOrbit.functioning = true;

        ShowOnlyPlayAndCloseButtons();

        narrationResourceFolder = "painfulthoughts" + Program.languageCode;

        painfulThoughts.enabled = true;
        // Called last, after the buttons, folder and component flag are in place.
        painfulThoughts.Begin();
    }

    /// <summary>
    /// Button layout before a run: play and quit with their backing panels, and nothing for
    /// stepping or pausing. ShowButtons sets each element the opposite way, except quit and its
    /// panel, which both layouts show.
    /// </summary>
    public void ShowOnlyPlayAndCloseButtons() {
        if (frozeon) return;

        backbutton.SetActive(false);
        forwardsbutton.SetActive(false);
        loopindicator.SetActive(false);
        pausebutton.SetActive(false);
        playbutton.SetActive(true);
        quitbutton.SetActive(true);
        gobackbackPanel.gameObject.SetActive(false);
        goforwardsbackpanel.gameObject.SetActive(false);
        playandpausePanel.gameObject.SetActive(false);
        quitbuttonbackPanel.gameObject.SetActive(true);
        playbuttonbackPanel.gameObject.SetActive(true);
    }

    /// <summary>
    /// Layout during a run. It turns the loop indicator on, but Run calls UpdatePlayPauseButtons
    /// right afterwards, which hides it again unless paused.
    /// </summary>
    public void ShowButtons() {
        if (frozeon) return;

        backbutton.SetActive(true);
        forwardsbutton.SetActive(true);
        loopindicator.SetActive(true);
        pausebutton.SetActive(true);
        quitbutton.SetActive(true);
        playbutton.SetActive(false);
        gobackbackPanel.gameObject.SetActive(true);
        goforwardsbackpanel.gameObject.SetActive(true);
        playandpausePanel.gameObject.SetActive(true);
        quitbuttonbackPanel.gameObject.SetActive(true);
        playbuttonbackPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Starts, or restarts, a step list: it picks the marker, builds the play order, enters
    /// position 0 with its ting and narration, shows the run buttons and snaps camera and marker
    /// into place. The order of the steps below matters, as noted on each.
    /// </summary>
    public void Run(List<Step> steps) {
        if (frozeon) return;

        // Cleared for the whole run, because Update and PutCameraAndSparklesIntoPlace set the
        // camera transform directly.
        mouseOrbit.functioning = false;

        // The marker is looked up again for the current exercise. This covers a Run after
        // PreparePainfulThoughts, which had hidden that figure's marker.
        switch (exercise) {
          case Exercise.BodyScan:
            sparkle = bodyscanfemale.transform.FindChild("Sparkle").gameObject;
            break;
          case Exercise.PainfulThoughts:
            sparkle = thoughtfemale.transform.FindChild("Sparkle").gameObject;
            break;
        }

        // Made visible even for painful thoughts, where PreparePainfulThoughts had hidden it.
        sparkle.SetActive(true);

        // Rebuilt on every Run, so ReRun gets a fresh order.
        ips.Clear();

        // Identity order 0..n-1: with Program.random off, play order equals list order.
        for (int i = 0; i < steps.Count; ++i) ips.Add(i);

        // Shuffle is an extension method on the list; only the order of the indices changes, and
        // the steps themselves stay where they are.
        if (Program.random) ips.Shuffle();

        // Kept for ReRun and for every lookup in Update, SetIp and the narration code.
        currentProgram = steps;

        // Set before SetIp, because SetIp's narration call may switch the state to Narrating.
        // Setting Playing afterwards would start timing the step while its narration plays.
        state = State.Playing;

        // Position 0 in the play order; this also resets the step timer and plays the ting and the
        // first narration.
        SetIp(0);

        // Set only now that ips, the state and the first step are ready; Update skips everything
        // while it is false.
        enabled = true;

        ShowButtons();

        UpdatePlayPauseButtons();
        // Snaps camera and marker to the first step at once instead of easing them from wherever
        // they were.
        PutCameraAndSparklesIntoPlace();
    }

    /// <summary>
    /// Runs the same list again; Run rebuilds ips, so with Program.random the order is reshuffled.
    /// </summary>
    public void ReRun() {
        if (frozeon) return;

        Run(currentProgram);
    }

    /// <summary>
    /// Only requests the move. The next Update steps back one position, snaps the camera and leaves
    /// the program paused.
    /// </summary>
    public void goback() {
        if (frozeon) return;

        state = State.FastRewing;
    }

    /// <summary>
    /// Forwards the request to the PainfulThoughts component.
    /// </summary>
    public void playpainfulthoughts() {
        if (frozeon) return;

        painfulThoughts.playpainfulthoughts();
    }

    /// <summary>
    /// Only requests the move. The next Update steps forward one position, snaps the camera and
    /// leaves the program paused.
    /// </summary>
    public void goforwards() {
        if (frozeon) return;

        state = State.FastForward;
    }

    /// <summary>
    /// Toggles the program's own pause. Unlike PauseOrContinue, it leaves timeScale and frame rate
    /// alone and pauses only the step timer and the narration.
    /// </summary>
    public void stay() {
        if (frozeon) return;

        // From Paused it resumes into Narrating when the narration source still holds a clip,
        // otherwise into Playing. From any other state, including a pending skip, it pauses.
        state = (state == State.Paused) ? (quitbutton.GetComponent<AudioSource>().clip != null ? State.Narrating : State.Playing) : State.Paused;

        // The pause holds the step's time and its narration.
        if (state == State.Paused) {
            quitbutton.GetComponent<AudioSource>().Pause();
        } else {
            // Shifts the step start by the pause length so only unpaused time counts. Example:
            // step started at t=0 s, paused at t=5 s, resumed at t=35 s; the start moves to t=30
            // s, so Update sees 5 s elapsed. pausedAt comes from the UpdatePlayPauseButtons call
            // that began the pause.
            currentStepStartTime += DateTime.Now - pausedAt;
            quitbutton.GetComponent<AudioSource>().UnPause();
        }

        // When entering Paused, this records pausedAt for the next resume; it also toggles the
        // loop indicator.
        UpdatePlayPauseButtons();
    }

    /// <summary>
    /// Leaves the exercise: UserTouch is reset before the scene at build index 0 is loaded in place
    /// of this one.
    /// </summary>
    public void quit() {
        if (frozeon) return;

        UserTouch.Reset(); // Make sure the simulated swipes etc. all have a chance to wind down
        Application.LoadLevel(0);
    }

    /// <summary>
    /// The loop indicator is visible exactly while paused. Every path into Paused in this class
    /// calls this, so pausedAt holds the moment the pause began; stay reads it on resume.
    /// </summary>
    private void UpdatePlayPauseButtons() {
        if (frozeon) return;

        loopindicator.SetActive(state == State.Paused);
        if (state == State.Paused) pausedAt = DateTime.Now;
    }

    /// <summary>
    /// Playing times the current step; Narrating waits for the clip to end; FastRewing and
    /// FastForward are one-frame requests that Update turns into a move plus Paused; Paused does
    /// nothing.
    /// </summary>
    private enum State { Playing, Paused, FastRewing, FastForward, Narrating, CameraMoving }

    /// <summary>
    /// Each frame while enabled, it first acts on the state: time out the step, apply a pending
    /// skip or wait on narration. Then, while the step is live, it eases camera and marker toward
    /// the current step's targets. All timing reads DateTime.Now, the wall clock, not Unity's
    /// scaled time.
    /// </summary>
    void Update() {
        if (frozeon) return;

        if (enabled) {
            int ipBefore = GetIp();
            switch (state) {
              case State.Playing:
                // The step's length is measured in wall-clock seconds since the step (or its
                // post-narration part) started. Narration time is not counted, because
                // MaybeClearNarration restarts the timer when the clip ends, so a step lasts its
                // narration plus durationSeconds.
                if (DateTime.Now.Subtract(currentStepStartTime).TotalSeconds > currentProgram[GetIp()].durationSeconds) {
                    // Not yet on the last position: move on, which plays the next ting and
                    // narration, and restart the timer.
                    if (GetIp() < currentProgram.Count - 1) {
                        SetIp(GetIp() + 1);
                        currentStepStartTime = DateTime.Now;
                    } else {
                       // On the last position: SetIp with the same index replays its ting and
                       // narration, then the state goes to Paused and the indicator updates before
                       // quitting or rerunning.
                       SetIp(currentProgram.Count-1);
                       state = State.Paused;
                       UpdatePlayPauseButtons();
                       // quit loads scene 0; ReRun calls Run, which sets the state back to Playing
                       // and starts again at position 0.
                       if (exitWhenCompleted)
                           quit();
                       else
                           ReRun();
                    }
                }
                break;
              case State.FastForward:
                // SetIp clamps, so skipping past the last position stays on it and replays its
                // audio. The program then waits, paused, until stay is pressed.
                SetIp(GetIp() + 1);
                state = State.Paused;
                UpdatePlayPauseButtons();
                PutCameraAndSparklesIntoPlace();
                break;
              case State.FastRewing:
                // From position 0 this clamps back to 0.
                SetIp(GetIp() - 1);
                state = State.Paused;
                UpdatePlayPauseButtons();
                PutCameraAndSparklesIntoPlace();
                break;
              case State.Narrating:
                // Waits for the clip to finish. MaybeClearNarration then restarts the timer and
                // switches back to Playing.
                MaybeClearNarration();
                break;
              case State.Paused:
                break;
            }

            // Easing runs only while the step is live; Paused and the skip states leave the camera
            // and marker where they are.
            if (state == State.Playing || state == State.Narrating) {
                float msecs = (float) DateTime.Now.Subtract(currentStepStartTime).TotalMilliseconds;
                // Blend factor from elapsed time: 700 ms into the step gives 700 / 3500 = 0.2.
                float alpha = msecs / cameraDriveMsecs;
                alpha = Mathf.Clamp(alpha, 0.0f, 1.0f);

                // Once 3500 ms have passed, the factor is clamped to 1 and this block stops moving
                // anything. Before that, each frame lerps from the camera's current spot, not from
                // where the step began, so it covers a growing share of what is left. A factor of
                // 0.2 closes 20% of the remaining gap that frame.
                if (alpha < 0.9999) {
                    Transform cam = Camera.main.transform;

                    // Linearly interpolate between current position and behind the target

                    cam.position = Vector3.Lerp(
                        cam.position,
                        AdjustPosition(currentProgram[ips[GetIp()]].cameraPosition),
                        alpha
                    );

                    // Program.LerpRotation returns the Euler angles to assign. The stored rotation
                    // is used as is, since AdjustPosition applies only to positions.
                    cam.eulerAngles = Program.LerpRotation(
                        cam,
                        currentProgram[ips[GetIp()]].cameraRotation,
                        alpha
                    );

                    // This local hides the int field step for the rest of the block; GetIp still
                    // reads the field.
                    Step step = currentProgram[ips[GetIp()]];
                    sparkle.transform.position = Vector3.Lerp(
                        sparkle.transform.position,
                        AdjustPosition(step.sparklePosition),
                        alpha
                    );
                    // Scale is eased toward the step's sparkleScale as stored; only positions go
                    // through AdjustPosition.
                    sparkle.transform.localScale = Vector3.Lerp(
                        sparkle.transform.localScale,
                        step.sparkleScale,
                        alpha
                    );
                }
            }
        }
    }

    /// <summary>
    /// The single place that changes the current position. It clamps, resets the timer, then plays
    /// the ting and the narration. The narration call may set the state to Narrating, so callers
    /// that need another state, such as the skip cases, set it afterwards.
    /// </summary>
    private void SetIp(int ip) {
        if (frozeon) return;

        step = ip;

        // Clamp to 0..ips.Count-1: SetIp(-1) gives 0 and SetIp(ips.Count) gives the last position.
        // Max runs before Min, so an empty ips leaves -1.
        step = Math.Max(step, 0);
        step = Math.Min(step, ips.Count - 1);

        currentStepStartTime = DateTime.Now;

        MaybePlayTing();
        MaybePlayNarration();
    }

    /// <summary>
    /// Places camera and marker on the current step at once, without easing; Run uses it for the
    /// first step and Update uses it after every skip.
    /// </summary>
    private void PutCameraAndSparklesIntoPlace() {
        if (frozeon) return;

		// Goes through ips, so the shuffled order decides which step is shown.
		int stepIp = ips[GetIp()];
        Camera.main.transform.position = AdjustPosition(currentProgram[stepIp].cameraPosition);
        Camera.main.transform.eulerAngles = currentProgram[stepIp].cameraRotation;

        sparkle.transform.position = AdjustPosition(currentProgram[stepIp].sparklePosition);
        sparkle.transform.localScale = currentProgram[stepIp].sparkleScale;
    }

    /// <summary>
    /// Returns the play position; code that needs the Step goes through ips.
    /// </summary>
    private int GetIp() {
        return step;
    }

    /// <summary>
    /// Looks the step up by the play position itself, as the Playing case in Update does, and
    /// converts seconds to milliseconds: a 31 s step gives 31000.
    /// </summary>
    private int GetCurrentStepDurationMsecs() {
        return currentProgram[GetIp()].durationSeconds * 1000;
    }

    /// <summary>
    /// One stop of a program: where the camera sits and faces, where the marker goes and how large
    /// it is, how long the step lasts, and an optional narration resource name. Positions are
    /// stored raw and shifted by AdjustPosition when applied.
    /// </summary>
    public class Step {
        public Vector3 cameraPosition;
        /// <summary>
        /// Euler angles in degrees, assigned to the camera's eulerAngles.
        /// </summary>
        public Vector3 cameraRotation;
        public Vector3 sparklePosition;
        /// <summary>
        /// Assigned to the marker's localScale, unshifted.
        /// </summary>
        public Vector3 sparkleScale;
        /// <summary>
        /// Seconds the step lasts after any narration; PrepareBodyScan overwrites it for every
        /// body-scan list.
        /// </summary>
        public int durationSeconds;
        /// <summary>
        /// Resource name tried when no clip numbered for this step exists; empty means no fallback.
        /// </summary>
        public string narration = string.Empty;

        // Constructor without a narration/narration resource. Structure is program.Add(new Step(coord.x, coord.y, coord.z, lookingAngleDegreesX, lookingAngleDegreesY, lookingAngleDegreesZ, durationSeconds, sparklePosX, sparklePosY, sparklePosZ, sparkleWidth, sparkleHeight, sparkleDepth))
        public Step(float cx, float cy, float cz, float lx, float ly, float lz, int du, float spx, float spy, float spz, float spw, float sph, float spd) {
           cameraPosition = new Vector3(cx, cy, cz);
           cameraRotation = new Vector3(lx, ly, lz);
           durationSeconds = du;
           sparklePosition = new Vector3(spx, spy, spz);
           sparkleScale = new Vector3(spw, sph, spd);
        }

        /// <summary>
        /// Same argument layout as the constructor above, plus a narration resource name as the
        /// final argument.
        /// </summary>
        public Step(float cx, float cy, float cz, float lx, float ly, float lz, int du, float spx, float spy, float spz, float spw, float sph, float spd, string narr) {
           cameraPosition = new Vector3(cx, cy, cz);
           cameraRotation = new Vector3(lx, ly, lz);
           durationSeconds = du;
           sparklePosition = new Vector3(spx, spy, spz);
           sparkleScale = new Vector3(spw, sph, spd);

           narration = narr;
        }

        /// <summary>
        /// Reports only the camera pose.
        /// </summary>
        public override string ToString() {
            return string.Format("camPos={0}, camRot={1}", cameraPosition, cameraRotation);
        }
    }

    /// <summary>
    /// The full body scan. 19 steps are always present, and 38 more are inserted after the 17th
    /// when Program.Unlocked is set, giving 57. Each call passes the constructor arguments in
    /// order: camera position, camera angles, duration, marker position, marker scale, then an
    /// optional name. Only the first step and the unlocked face steps carry names; the rest rely on
    /// numbered clips.
    /// </summary>
    private List<Step> GetDefaultProgram() {
        List<Step> program = new List<Step>();

        // Placeholder length; PrepareBodyScan overwrites every step's duration before a run.
        int defaultDuration = 15;

        // Index 0. MaybePlayNarration tries clip 1 first and falls back to the name begin only if
        // clip 1 is missing.
        program.Add(
           new Step(
              -1.008224f,
              2.129432f,
              5.115069f,

              19.80262f,
              168.3522f,
              0.01790096f,

              defaultDuration,

              0f,
              1f,
              0f,
              10f,
              10f,
              10f,

              "begin"
        ));

        program.Add(
           new Step(
              -0.5606183f,
              0.0642916f,
              0.6083258f,

              14.30203f,
              124.587f,
              0.01737227f,

              defaultDuration,  // durationSeconds

              0.1135426f,
              -0.1600791f,
              0.2738762f,
              0.3f,
              0.3f,
              0.3f
        ));

        // Same camera pose as the step above; only the marker moves and reshapes, so the view
        // holds still while the highlight slides.
        program.Add(
           new Step(
              -0.5606183f,
              0.0642916f,
              0.6083258f,

              14.30203f,
              124.587f,
              0.01737227f,

              defaultDuration,  // durationSeconds

              0.1278229f,
              -0.1955106f,
              0.09173012f,
              1f,
              0.3f,
              1f
        ));

        program.Add(
           new Step(
              0.2670767f,
              0.1749735f,
              0.4202414f,

              47.99186f,
              199.716f,
              0.02515128f,

              defaultDuration,  // durationSeconds

              0.163146f,
              -0.1368033f,
              0.1658096f,
              0.5f,
              0.3f,
              1f
        ));

        program.Add(
           new Step(
              0.1844421f,
              0.2052839f,
              0.5800089f,

              38.19435f,
              180.6312f,
              0.02152217f,

              defaultDuration,  // durationSeconds

              0.1131468f,
              -0.04481249f,
              0.04516697f,
              0.8f,
              0.3f,
              1f
        ));

        program.Add(
           new Step(
              0.7635151f,
              0.5611079f,
              0.8474959f,

              14.81766f,
              224.1098f,
              0.01750478f,

              defaultDuration,  // durationSeconds

              0.1112757f,
              0.2089095f,
              -0.009670258f,

              0.8f,
              3f,
              1.5f
        ));

        program.Add(
           new Step(
              -0.03812188f,
              0.8498785f,
              1.261542f,

              25.81844f,
              176.7767f,
              0.01894711f,

              defaultDuration,  // durationSeconds

              0.1019258f,
              0.434137f,
              0.02427769f,

              1f,
              1.2f,
              1.5f
        ));

        program.Add(
           new Step(
              -0.1752603f,
              0.7964591f,
              1.270438f,

              23.24013f,
              170.244f,
              0.01831737f,

              defaultDuration,  // durationSeconds

              0.09935856f,
              0.6885746f,
              0.02276325f,

              1.5f,
              3f,
              1.8f
        ));

        program.Add(
           new Step(
              0.2593286f,
              0.2201436f,
              0.9779864f,

              10.86421f,
              203.5861f,
              0.01707849f,

              defaultDuration,  // durationSeconds

              -0.1387825f,
              -0.2128919f,
              0.2031145f,

              0.5f,
              0.5f,
              0.3f
        ));

        program.Add(
           new Step(
              -0.3060581f,
              0.3267242f,
              0.5404946f,

              42.66339f,
              155.2983f,
              0.02317683f,

              defaultDuration,  // durationSeconds

              -0.1205072f,
              -0.2006657f,
              0.07264614f,

              0.8f,
              0.5f,
              1f
        ));

        program.Add(
           new Step(
              -0.2363687f,
              0.420462f,
              0.4570035f,

              53.32047f,
              158.9156f,
              0.02927912f,

              defaultDuration,  // durationSeconds

              -0.1257467f,
              -0.1366973f,
              0.1081591f,

              0.7f,
              0.5f,
              1f
        ));

        program.Add(
           new Step(
              -0.2828131f,
              0.1400189f,
              0.6847882f,

              25.47471f,
              162.1666f,
              0.02001099f,

              defaultDuration,  // durationSeconds

              -0.09981823f,
              -0.09513444f,
              0.008847237f,

              0.7f,
              0.5f,
              1f
        ));

        program.Add(
           new Step(
              -0.7346764f,
              0.6801692f,
              1.518491f,

              28.05299f,
              155.9801f,
              0.02090917f,

              defaultDuration,  // durationSeconds

              -0.1030903f,
              0.2291787f,
              0.006917f,

              1f,
              2.4f,
              1f
        ));

        program.Add(
           new Step(
              -0.2576473f,
              1.118995f,
              1.447092f,

              25.13095f,
              176.4336f,
              0.02092169f,

              defaultDuration,  // durationSeconds

              -0.09789371f,
              0.4649613f,
              0.05490017f,

              1f,
              0.7f,
              1f
        ));

        // Same camera pose as the step above; only the marker changes.
        program.Add(
           new Step(
              -0.2576473f,
              1.118995f,
              1.447092f,

              25.13095f,
              176.4336f,
              0.02092169f,

              defaultDuration,  // durationSeconds

              -0.100358f,
              0.7091401f,
              0.05344677f,

              1.5f,
              2.4f,
              1.5f
        ));

        program.Add(
           new Step(
              -0.0372266f,
              1.850541f,
              1.615841f,

              28.91246f,
              178.2221f,
              0.02157268f,

              defaultDuration,  // durationSeconds

              -0.01504421f,
              0.3489756f,
              0.2727766f,

              3f,
              8f,
              1f
        ));

        program.Add(
           new Step(
              -0.09743587f,
              1.138937f,
              1.967296f,

              8.629733f,
              176.743f,
              0.04328681f,

              defaultDuration,  // durationSeconds

              -0.01874444f,
              0.9204829f,
              0.1094191f,

              2.3f,
              1.4f,
              3f
        ));

        // The steps from here to the closing brace exist only with Program.Unlocked set. They are
        // inserted before the last two steps, so those two use numbered clips 18 and 19 when
        // locked but 56 and 57 when unlocked.
        if (Program.Unlocked) {
        program.Add(
           new Step(
              -0.00475475f,
              1.554456f,
              1.725031f,

              19.45863f,
              179.8457f,
              0.04539663f,

              defaultDuration,  // durationSeconds

              -0.007626778f,
              1.075395f,
              0.1604343f,
              2f,
              1.2f,
              1f
        ));

        program.Add(
           new Step(
              0f,
              1.521058f,
              1.715654f,

              20.48993f,
              180f,
              0f,

              defaultDuration,  // durationSeconds

              -0.009905398f,
              1.301232f,
              0.1590903f,

              1.8f,
              2.1f,
              1f
        ));

        program.Add(
           new Step(
              -0.04816404f,
              1.212149f,
              -1.405205f,

              13.61448f,
              2.79705f,
              0.04409901f,

              defaultDuration,  // durationSeconds

              -0.07256338f,
              1.111966f,
              -0.02967428f,

              0.6f,
              0.4f,
              1f
        ));

        // Same camera pose as the step above; only the marker shifts sideways.
        program.Add(
           new Step(
              -0.04816404f,
              1.212149f,
              -1.405205f,

              13.61448f,
              2.79705f,
              0.04409901f,

              defaultDuration,  // durationSeconds

              0.06235764f,
              1.113338f,
              -0.02793202f,

              0.6f,
              0.4f,
              1f
        ));

        program.Add(
           new Step(
              0.241886f,
              1.674772f,
              -0.6996471f,

              26.67788f,
              343.7288f,
              0.0479986f,

              defaultDuration,  // durationSeconds

              0.05333155f,
              1.384195f,
              -0.07180011f,

              0.6f,
              1.3f,
              1f
        ));

        program.Add(
           new Step(
              -0.3483572f,
              1.59999f,
              -0.6843058f,

              21.52124f,
              25.32077f,
              0.04609992f,

              defaultDuration,  // durationSeconds

              -0.08961711f,
              1.37364f,
              -0.07359308f,

              0.6f,
              1.3f,
              1f
        ));

        program.Add(
           new Step(
              -0.6046667f,
              1.630262f,
              -0.4787357f,

              23.5839f,
              47.83994f,
              0.04681303f,

              defaultDuration,  // durationSeconds

              -0.01587724f,
              1.536231f,
              -0.04019465f,

              1f,
              0.5f,
              0.5f
        ));

        program.Add(
           new Step(
              -0.6326011f,
              1.547052f,
              0.6676642f,

              28.05315f,
              144.3034f,
              0.04670298f,

              defaultDuration,  // durationSeconds

              -0.1889488f,
              1.427738f,
              -0.01796903f,

              0.4f,
              0.4f,
              0.4f
        ));

        // This and the next two steps keep the camera pose of the step above; only the marker
        // moves.
        program.Add(
           new Step(
              -0.6326011f,
              1.547052f,
              0.6676642f,

              28.05315f,
              144.3034f,
              0.04670298f,

              defaultDuration,  // durationSeconds

              -0.2153303f,
              1.26686f,
              -0.01737489f,

              0.4f,
              1.2f,
              0.5f
        ));

        program.Add(
           new Step(
              -0.6326011f,
              1.547052f,
              0.6676642f,

              28.05315f,
              144.3034f,
              0.04670298f,

              defaultDuration,  // durationSeconds

              -0.2240157f,
              1.128833f,
              -0.01934218f,

              0.4f,
              0.5f,
              0.5f
        ));

        program.Add(
           new Step(
              -0.6326011f,
              1.547052f,
              0.6676642f,

              28.05315f,
              144.3034f,
              0.04670298f,

              defaultDuration,  // durationSeconds

              -0.2421269f,
              1.029174f,
              -0.005337901f,

              0.4f,
              1f,
              0.5f
        ));

        program.Add(
           new Step(
              -0.9900319f,
              0.8014454f,
              0.4904917f,

              6.739098f,
              118.3316f,
              0.042518f,

              defaultDuration,  // durationSeconds

              -0.2530105f,
              0.8746132f,
              0.01690277f,

              0.4f,
              0.1f,
              0.5f
        ));

        program.Add(
           new Step(
              -0.8864595f,
              0.7725741f,
              0.08951265f,

              8.457973f,
              92.89358f,
              0.04265614f,

              defaultDuration,  // durationSeconds

              -0.2604803f,
              0.8093353f,
              0.0331846f,

              0.4f,
              0.5f,
              0.4f
        ));

        program.Add(
           new Step(
              -0.04417874f,
              0.5391674f,
              0.4315224f,

              337.3464f,
              197.893f,
              0.04535473f,

              defaultDuration,  // durationSeconds

              -0.2603111f,
              0.7584221f,
              0.0601651f,

              0.3f,
              0.5f,
              0.2f
        ));

        program.Add(
           new Step(
              -0.07758768f,
              0.3664548f,
              0.5414182f,

              335.1119f,
              202.0165f,
              0.04568629f,

              defaultDuration,  // durationSeconds

              -0.2596619f,
              0.6663306f,
              0.08239255f,

              0.1f,
              0.1f,
              0.2f
        ));

        program.Add(
           new Step(
              -0.3747459f,
              0.8519447f,
              0.5978945f,

              20.1463f,
              172.1426f,
              0.04421736f,

              defaultDuration,  // durationSeconds

              -0.2174482f,
              0.7878276f,
              0.1438342f,

              0.1f,
              0.1f,
              0.1f
        ));

        program.Add(
           new Step(
              0.233142f,
              1.708887f,
              0.5832065f,

              35.10046f,
              186.9389f,
              0.05064235f,

              defaultDuration,  // durationSeconds

              0.1504519f,
              1.426007f,
              -0.02645379f,

              0.6f,
              0.5f,
              0.9f
        ));

        program.Add(
           new Step(
              0.3576936f,
              1.566968f,
              0.6293463f,

              19.63064f,
              199.1285f,
              0.04386015f,

              defaultDuration,  // durationSeconds

              0.2113195f,
              1.271858f,
              -0.01734403f,

              0.6f,
              1f,
              0.9f
        ));

        program.Add(
           new Step(
              0.6909751f,
              1.200511f,
              0.08594361f,

              15.16154f,
              254.988f,
              0.04221136f,

              defaultDuration,  // durationSeconds

              0.2292698f,
              1.100073f,
              -0.05039704f,

              0.4f,
              0.4f,
              0.5f
        ));

        program.Add(
           new Step(
              0.5202712f,
              1.204334f,
              0.6017625f,

              11.72379f,
              209.951f,
              0.04161754f,

              defaultDuration,  // durationSeconds

              0.2499433f,
              0.9718907f,
              -0.01759712f,

              0.4f,
              1f,
              0.5f
        ));

        program.Add(
           new Step(
              0.3330311f,
              0.8621551f,
              0.3911436f,

              15.33342f,
              183.1393f,
              0.0422986f,

              defaultDuration,  // durationSeconds

              0.2571818f,
              0.8610389f,
              0.008698262f,

              0.4f,
              0.2f,
              0.5f
        ));

        // Same camera pose as the step above; only the marker changes.
        program.Add(
           new Step(
              0.3330311f,
              0.8621551f,
              0.3911436f,

              15.33342f,
              183.1393f,
              0.0422986f,

              defaultDuration,  // durationSeconds

              0.2743508f,
              0.8015144f,
              -0.001446404f,

              0.4f,
              0.4f,
              0.5f
        ));

        program.Add(
           new Step(
              0.1392854f,
              0.6691062f,
              0.3441616f,

              346.972f,
              152.8663f,
              0.04259098f,

              defaultDuration,  // durationSeconds

              0.2693092f,
              0.7913972f,
              0.009823114f,

              0.1f,
              0.4f,
              0.4f
        ));

        program.Add(
           new Step(
              0.8422061f,
              0.7324952f,
              0.254377f,

              357.629f,
              245.0057f,
              0.0427713f,


              defaultDuration,  // durationSeconds

              0.2934619f,
              0.6846592f,
              0.02235074f,

              0.1f,
              0.4f,
              0.5f
        ));

        program.Add(
           new Step(
              0.3782849f,
              0.9132441f,
              0.5674909f,

              15.50531f,
              186.7496f,
              0.04469028f,

              defaultDuration,  // durationSeconds

              0.2174066f,
              0.7772425f,
              0.08527515f,

              0.1f,
              0.1f,
              0.1f
        ));

        // Index 42 when unlocked, so the name rightear is tried only if clip 43 is missing; the
        // named face steps below work the same way.
        program.Add(
           new Step(
              0.5701471f,
              1.712732f,
              -0.004081275f,

              11.20809f,
              270.8356f,
              0.04442605f,

              defaultDuration,  // durationSeconds

              0.07702056f,
              1.651852f,
              -0.02129568f,

              0.1f,
              0.3f,
              0.2f,

              "rightear"
        ));

        program.Add(
           new Step(
              0.5216478f,
              1.647576f,
              0.2066253f,

              5.535782f,
              249.689f,
              0.0436605f,

              defaultDuration,  // durationSeconds

              0.05529319f,
              1.605602f,
              0.03725837f,

              0.15f,
              0.3f,
              0.3f,

              "rightchin"

        ));

        program.Add(
           new Step(
              -0.05327274f,
              1.557079f,
              0.5013583f,

              357.4571f,
              174.2241f,
              0.04352716f,

              defaultDuration,  // durationSeconds

              -0.0118605f,
              1.582805f,
              0.1028824f,

              0.35f,
              0.15f,
              0.3f,

              "chin"
        ));

        program.Add(
           new Step(
              -0.4131834f,
              1.669855f,
              0.2578801f,

              9.317292f,
              120.6045f,
              0.04405582f,

              defaultDuration,  // durationSeconds

              -0.05455089f,
              1.5948f,
              0.03304265f,

              0.35f,
              0.15f,
              0.3f,

              "leftchin"
        ));

        program.Add(
           new Step(
              -0.5356612f,
              1.746842f,
              0.2570298f,

              10.00477f,
              115.4483f,
              0.04413636f,

              defaultDuration,  // durationSeconds

              -0.0736135f,
              1.65434f,
              -0.02961668f,

              0.35f,
              0.15f,
              0.3f,

              "leftear"
        ));

        program.Add(
           new Step(
              -0.1746409f,
              1.778128f,
              0.5130855f,

              14.13015f,
              161.3456f,
              0.0448101f,

              defaultDuration,  // durationSeconds

              -0.03141195f,
              1.653865f,
              0.1010877f,

              0.25f,
              0.02f,
              0.1f,

              "leftcheek"
        ));

        // A marker height of 0.001 flattens the highlight almost to a sheet.
        program.Add(
           new Step(
              -0.04260475f,
              1.71988f,
              0.4404297f,

              14.81782f,
              175.5759f,
              0.04289854f,

              defaultDuration,  // durationSeconds

              -0.01180568f,
              1.624391f,
              0.1191662f,

              0.1f,
              0.001f,
              0.12f,

              "lipsandmouth"
        ));

        // Reuses the camera pose of the leftcheek step two above.
        program.Add(
           new Step(
              -0.1746409f,
              1.778128f,
              0.5130855f,

              14.13015f,
              161.3456f,
              0.0448101f,

              defaultDuration,  // durationSeconds

              -0.01362596f,
              1.661671f,
              0.1235444f,

              0.05f,
              0.1f,
              0.1f,

              "nose"
        ));

        program.Add(
           new Step(
              0.1776107f,
              1.789395f,
              0.5071417f,

              15.33335f,
              199.6775f,
              0.04519875f,

              defaultDuration,  // durationSeconds

              0.02543425f,
              1.65006f,
              0.09446952f,

              0.2f,
              0.1f,
              0.3f,

              "rightcheek"
        ));

        program.Add(
           new Step(
              -0.01002938f,
              1.730868f,
              0.5510323f,

              9.14541f,
              179.218f,
              0.04415662f,

              defaultDuration,  // durationSeconds

              0.01704147f,
              1.685077f,
              0.07474255f,

              0.2f,
              0.1f,
              0.3f,

              "righteye"
        ));

        program.Add(
           new Step(
              -0.09215852f,
              1.716048f,
              0.545915f,

              7.598412f,
              170.6224f,
              0.0439207f,

              defaultDuration,  // durationSeconds

              -0.03638598f,
              1.684982f,
              0.07405002f,

              0.2f,
              0.1f,
              0.3f,

              "lefteye"
        ));

        program.Add(
           new Step(
              -0.02655888f,
              1.95348f,
              0.4622847f,

              34.06906f,
              177.0058f,
              0.05254173f,

              defaultDuration,  // durationSeconds

              -0.009496309f,
              1.728998f,
              0.07414266f,

              0.6f,
              0.4f,
              0.3f,

              "foreheadandtemples"
        ));

        // Same camera pose as the step above. As index 54 it looks for clip 55 before the name
        // topofyourhead.
        program.Add(
           new Step(
              -0.02655888f,
              1.95348f,
              0.4622847f,

              34.06906f,
              177.0058f,
              0.05254173f,

              defaultDuration,  // durationSeconds

              -0.005320258f,
              1.766001f,
              -0.00008359551f,

              0.6f,
              0.4f,
              1f,

              "topofyourhead"
        ));

        }

        // Index 17 when locked (clip 18), index 55 when unlocked (clip 56).
        program.Add(
           new Step(
              -0.1018983f,
              1.429585f,
              1.976283f,

              17.56786f,
              177.5058f,
              0.04566101f,

              defaultDuration,  // durationSeconds

              -0.008815535f,
              0.8033454f,
              0.4666744f,

              2.5f,
              10f,
              0.1f
        ));

        // Last step: same marker as the step above while the camera pulls back. When its time runs
        // out, Update quits or reruns.
        program.Add(
           new Step(
              // back on origin
              -0.004087761f,
              0.5f,
              7.012409f,

              349.2065f,
              180.0621f,
              0.04444925f,

              defaultDuration,  // durationSeconds

              -0.008815535f,
              0.8033454f,
              0.4666744f,

              2.5f,
              10f,
              0.1f
        ));

        return program;
    }

    /// <summary>
    /// A shorter scan of 29 steps with no narration names, so every step depends on a clip numbered
    /// 1 to 29. At the default 10 minutes, PrepareBodyScan gives 600 / 29 = 20 s each (580 s in
    /// all).
    /// </summary>
    private List<Step> GetQuickieProgram() {
        List<Step> program = new List<Step>();

        // Placeholder; PrepareBodyScan replaces every duration.
        int defaultDuration = 15;

        // The marker scale is given as the ints 3, 10 and 3, which convert to float in the
        // constructor call.
        program.Add(
           new Step(
              2.400592f,
              2.347376f,
              3.166176f,

              32.89839f,
              216.9224f,
              0.0009212561f,

              defaultDuration,

              -0.003607988f,
              0.8010092f,
              0.06522417f,

              3,
              10,
              3
        ));

        // Keeps the camera angles of the step above; only the camera position and the marker
        // change.
        program.Add(
           new Step(
              0.5299594f,
              0.3330173f,
              0.676755f,

              32.89839f,
              216.9224f,
              0.0009212561f,

              defaultDuration,

              0.155812f,
              -0.1971064f,
              0.123107f,

              1f,
              1f,
              1.5f
        ));

        program.Add(
           new Step(
              0.4145358f,
              0.4723825f,
              0.6595855f,

              27.91367f,
              202.9994f,
              0.0007415473f,

              defaultDuration,

              0.155812f,
              0.2246914f,
              0.08287048f,

              1f,
              3f,
              1f
        ));

        program.Add(
           new Step(
              0.3516314f,
              0.9429102f,
              0.7753239f,

              23.96028f,
              201.1086f,
              0.0007259383f,

              defaultDuration,

              0.1195102f,
              0.6953001f,
              0.08287048f,

              1f,
              2.5f,
              1f
        ));

        program.Add(
           new Step(
              -0.1453612f,
              0.3085794f,
              0.739357f,

              29.63252f,
              184.6075f,
              0.000796225f,

              defaultDuration,

              -0.1140563f,
              -0.1355762f,
              0.1927991f,

              1f,
              1.5f,
              2f
        ));

        program.Add(
           new Step(
              -0.4166552f,
              0.8292637f,
              0.9056826f,

              33.92969f,
              154.6992f,
              0.0008303918f,

              defaultDuration,

              -0.119091f,
              0.3697166f,
              0.08391571f,

              1f,
              3f,
              1f
        ));

        program.Add(
           new Step(
              -0.6220771f,
              1.013386f,
              0.7515063f,

              21.5538f,
              139.5729f,
              0.0007522716f,

              defaultDuration,

              -0.1406679f,
              0.7487669f,
              0.08072472f,

              1f,
              2.2f,
              1f
        ));

        program.Add(
           new Step(
              0.009357214f,
              1.03496f,
              0.9321361f,

              18.11604f,
              181.5134f,
              0.0007202993f,

              defaultDuration,

              -0.01136184f,
              0.9824009f,
              0.139699f,

              2f,
              1.5f,
              1f
        ));

        program.Add(
           new Step(
              -0.0938077f,
              1.024094f,
              -0.6842794f,

              17.94411f,
              6.875854f,
              0.0007667389f,

              defaultDuration,

              -0.01136184f,
              0.8992825f,
              -0.09489155f,

              2f,
              1f,
              1f
        ));

        program.Add(
           new Step(
              -0.02555561f,
              1.244874f,
              -0.5868797f,

              28.25739f,
              0.3442168f,
              0.0008375594f,

              defaultDuration,

              -0.01136184f,
              1.059568f,
              -0.0651741f,

              1.5f,
              1f,
              0.3f
        ));

        program.Add(
           new Step(
              -0.02598405f,
              1.642879f,
              -0.6574759f,

              28.25739f,
              0.3442168f,
              0.0008375594f,

              defaultDuration,

              -0.01136184f,
              1.358471f,
              -0.1015186f,

              1.5f,
              2f,
              0.3f
        ));

        // Same camera pose as the step above; only the marker changes.
        program.Add(
           new Step(
              -0.02598405f,
              1.642879f,
              -0.6574759f,

              28.25739f,
              0.3442168f,
              0.0008375594f,

              defaultDuration,

              -0.009856224f,
              1.471788f,
              -0.1015186f,

              2.2f,
              0.4f,
              0.3f
        ));

        program.Add(
           new Step(
              0.8823698f,
              1.522984f,
              0.3123922f,

              26.36662f,
              252.0552f,
              0.0007832868f,

              defaultDuration,

              0.2277687f,
              1.34066f,
              -0.01823282f,

              0.5f,
              1.5f,
              0.5f
        ));

        // Same camera pose as the step above; the marker moves lower with the same scale.
        program.Add(
           new Step(
              0.8823698f,
              1.522984f,
              0.3123922f,

              26.36662f,
              252.0552f,
              0.0007832868f,

              defaultDuration,

              0.2783914f,
              1.050975f,
              -0.01823282f,

              0.5f,
              1.5f,
              0.5f
        ));

        program.Add(
           new Step(
              1.149456f,
              0.9820642f,
              0.3144526f,

              16.05346f,
              256.3522f,
              0.0006592064f,

              defaultDuration,

              0.3409569f,
              0.7741499f,
              0.02493954f,

              0.5f,
              1.5f,
              1f
        ));

        program.Add(
           new Step(
              -0.9100356f,
              1.748837f,
              0.5740972f,

              33.07024f,
              124.5149f,
              0.000798755f,

              defaultDuration,
              -0.2666811f,
              1.360367f,
              0.02019119f,

              0.5f,
              2f,
              0.5f
        ));

        program.Add(
           new Step(
              -0.955652f,
              1.360788f,
              0.8282871f,

              16.91286f,
              138.7813f,
              0.00079064f,

              defaultDuration,

              -0.2668219f,
              0.9689684f,
              0.02376223f,

              0.5f,
              1.8f,
              0.7f
        ));

        program.Add(
           new Step(
              -0.7775779f,
              0.8295631f,
              0.4442492f,

              10.03732f,
              123.999f,
              0.0007907444f,

              defaultDuration,

              -0.288274f,
              0.7528801f,
              0.07691288f,

              0.8f,
              1f,
              1f
        ));

        program.Add(
           new Step(
              -0.02888632f,
              1.437917f,
              0.8984413f,

              17.94422f,
              178.6592f,
              0.0007404195f,

              defaultDuration,

              -0.004979849f,
              1.305399f,
              0.2698636f,

              1.5f,
              1.8f,
              0.5f
        ));

        // Keeps the camera angles of the step above while the camera moves closer.
        program.Add(
           new Step(
              -0.01799726f,
              1.639863f,
              0.5809107f,

              17.94422f,
              178.6592f,
              0.0007404195f,

              defaultDuration,

              -0.01110625f,
              1.546523f,
              0.03452444f,

              0.7f,
              0.7f,
              0.7f
        ));

        program.Add(
           new Step(
              -0.5660780f,
              1.649189f,
              0.1655402f,

              11.24052f,
              106.8103f,
              0.0008178079f,

              defaultDuration,

              -0.09615827f,
              1.635512f,
              0.001068115f,

              0.2f,
              0.5f,
              0.8f
        ));

        program.Add(
           new Step(
              -0.06383491f,
              1.594212f,
              0.7232533f,

              11.92813f,
              175.9088f,
              0.0007966434f,

              defaultDuration,

              -0.007035971f,
              1.584107f,
              0.1119027f,

              0.5f,
              0.2f,
              0.2f
        ));

        program.Add(
           new Step(
              0.5615804f,
              1.716837f,
              0.3602657f,

              23.10075f,
              233.1477f,
              0.0009514051f,

              defaultDuration,

              0.08712077f,
              1.636766f,
              0.02023363f,

              0.2f,
              0.5f,
              1f
        ));

        program.Add(
           new Step(
              -0.02886844f,
              1.748783f,
              0.661592f,

              19.1474f,
              177.2843f,
              0.001028719f,

              defaultDuration,

              -0.01130033f,
              1.621952f,
              0.1194663f,

              0.2f,
              0.1f,
              0.1f
        ));

        program.Add(
           new Step(
              -0.02580404f,
              1.721245f,
              0.5969887f,

              18.8037f,
              177.284f,
              0.001033335f,

              defaultDuration,

              -0.01130033f,
              1.67574f,
              0.1146855f,

              0.1f,
              0.5f,
              0.3f
        ));

        program.Add(
           new Step(
              -0.04894471f,
              1.702993f,
              0.6015253f,

              17.42868f,
              175.5656f,
              0.001020751f,

              defaultDuration,

              -0.008405924f,
              1.671165f,
              0.08873224f,

              0.6f,
              0.4f,
              0.3f
        ));

        program.Add(
           new Step(
              -0.02498484f,
              1.919872f,
              0.4965854f,

              34.7891f,
              176.9408f,
              0.001175325f,

              defaultDuration,

              -0.008405924f,
              1.75283f,
              0.08873224f,

              0.8f,
              0.35f,
              0.3f
        ));

        program.Add(
           new Step(
              -0.02461743f,
              2.081671f,
              0.3470526f,

              50.60271f,
              176.0818f,
              0.001502727f,

              defaultDuration,

              -0.008405924f,
              1.775887f,
              0.01791954f,

              0.8f,
              0.35f,
              1f
        ));

        // Last step, with a wide, flat marker. When its time runs out, Update quits or reruns.
        program.Add(
           new Step(
              -0.1268406f,
              0.8294868f,
              2.152388f,

              4.365094f,
              175.3932f,
              0.0005893994f,

              defaultDuration,

              -0.008405924f,
              0.8911905f,
              0.3924046f,

              3f,
              8f,
              0.1f
        ));

        return program;
    }

    /// <summary>
    /// Face scan of 23 steps with no narration names, using clips 1 to 23. At 10 minutes each step
    /// gets 600 / 23 = 26 s (598 s in all). Camera z angles of about 359.98 are within a few
    /// hundredths of a degree of 0; the last two steps give roughly 0 directly.
    /// </summary>
    private List<Step> GetFacialProgram() {
        List<Step> program = new List<Step>();

        // Placeholder; PrepareBodyScan replaces every duration.
        int defaultDuration = 15;

        program.Add(
           new Step(

              -0.08061242f,
              1.102317f,
              1.501764f,

              0.4221496f,
              176.3823f,
              359.9845f,

              defaultDuration,

              -0.02437353f,
              1.255409f,
              0.1305523f,

              2f,
              2f,
              1f
        ));

        program.Add(
           new Step(

              -0.05231142f,
              1.688034f,
              0.810288f,

              21.22f,
              176.033f,
              359.9843f,

              defaultDuration,

              -0.007727146f,
              1.535793f,
              0.03753138f,

              0.8f,
              0.5f,
              0.5f
        ));

        program.Add(
           new Step(

              0.5952814f,
              1.708164f,
              0.1646132f,

              18.46972f,
              252.18f,
              359.9846f,

              defaultDuration,

              0.05476952f,
              1.64912f,
              -0.02014828f,

              0.5f,
              0.3f,
              0.3f
        ));

        program.Add(
           new Step(

              0.4303761f,
              1.751314f,
              0.2729669f,

              21.90747f,
              234.8185f,
              359.9846f,

              defaultDuration,

              0.04132724f,
              1.618229f,
              0.02964878f,

              0.3f,
              0.4f,
              0.6f
        ));

        program.Add(
            new Step(

              0.14112f,
              1.506172f,
              0.5481172f,

              0.4215898f,
              199.0716f,
              359.985f,

              defaultDuration,

              -0.006135941f,
              1.585077f,
              0.08036804f,

              0.3f,
              0.2f,
              0.6f
        ));

        program.Add(
           new Step(

              -0.5169253f,
              1.669358f,
              0.2603369f,

              12.45366f,
              119.4845f,
              359.9845f,

              defaultDuration,

              -0.05351281f,
              1.607957f,
              0.03569889f,

              0.3f,
              0.3f,
              0.6f
        ));

        program.Add(
           new Step(

              -0.5798514f,
              1.697848f,
              0.03943968f,

              15.37575f,
              95.76316f,
              359.9841f,

              defaultDuration,

              -0.06895137f,
              1.658495f,
              -0.02945185f,

              0.3f,
              0.3f,
              0.4f
        ));

        program.Add(
           new Step(

              -0.07235622f,
              1.712775f,
              0.532548f,

              16.92276f,
              175.3465f,
              359.9839f,

              defaultDuration,

              -0.04214692f,
              1.640901f,
              0.07850361f,

              0.3f,
              0.2f,
              0.4f
        ));

        program.Add(
           new Step(

              -0.03287005f,
              1.65753f,
              0.548202f,

              11.25049f,
              179.4734f,
              359.9843f,

              defaultDuration,

              -0.01223063f,
              1.613948f,
              0.0929656f,

              0.3f,
              0.2f,
              0.4f
        ));

        // Same camera pose as the step above; the marker narrows to 0.05 across.
        program.Add(
           new Step(

              -0.03287005f,
              1.65753f,
              0.548202f,

              11.25049f,
              179.4734f,
              359.9843f,

              defaultDuration,

              -0.01288557f,
              1.661091f,
              0.1065679f,

              0.05f,
              0.3f,
              0.3f
        ));

        program.Add(
           new Step(

              0.06851411f,
              1.724301f,
              0.5221987f,

              18.12595f,
              190.1286f,
              359.9841f,

              defaultDuration,

              0.01722598f,
              1.637969f,
              0.08524323f,

              0.4f,
              0.3f,
              0.3f
        ));

        program.Add(
           new Step(

              0.137192f,
              1.742599f,
              0.4509277f,

              17.95408f,
              194.5978f,
              359.9845f,

              defaultDuration,

              0.02097774f,
              1.666333f,
              0.07088804f,

              0.3f,
              0.3f,
              0.4f
        ));

        // A marker height of 0.01 makes a thin strip; the step below returns to an even 0.1 on
        // every axis.
        program.Add(
           new Step(

              -0.005609274f,
              1.696581f,
              0.4796376f,

              12.79752f,
              178.2705f,
              359.9877f,

              defaultDuration,

              0.01439929f,
              1.713399f,
              0.08286905f,

              0.3f,
              0.01f,
              0.2f
        ));

        program.Add(
           new Step(

              -0.01783419f,
              1.710504f,
              0.4757576f,

              14.34442f,
              176.8951f,
              359.9876f,

              defaultDuration,

              -0.01187396f,
              1.710922f,
              0.09292269f,

              0.1f,
              0.1f,
              0.1f
        ));

        program.Add(
           new Step(

              -0.1547275f,
              1.7696f,
              0.4294477f,

              21.04805f,
              160.5656f,
              359.99f,

              defaultDuration,

              -0.04098129f,
              1.672808f,
              0.07193565f,

              0.2f,
              0.2f,
              0.4f
        ));

        program.Add(
           new Step(

              -0.03370929f,
              1.684133f,
              0.4807034f,

              11.4224f,
              175.1776f,
              359.9905f,

              defaultDuration,

              -0.02400374f,
              1.711296f,
              0.07193184f,

              0.4f,
              0.01f,
              0.3f
        ));

        program.Add(
           new Step(

              -0.03153205f,
              1.716661f,
              0.4732118f,

              15.03221f,
              175.3501f,
              359.9935f,

              defaultDuration,

              -0.01016045f,
              1.721239f,
              0.05937147f,

              0.7f,
              0.3f,
              0.5f
        ));

        program.Add(
           new Step(

              0.3646402f,
              1.746065f,
              0.2562394f,

              17.7822f,
              236.1976f,
              359.9932f,

              defaultDuration,

              0.05197811f,
              1.700985f,
              0.04083586f,

              0.2f,
              0.2f,
              0.3f
        ));

        program.Add(
           new Step(

              -0.3545672f,
              1.755774f,
              0.3157358f,

              18.98543f,
              133.5807f,
              359.9934f,

              defaultDuration,

              -0.06382561f,
              1.699808f,
              0.0393405f,

              0.2f,
              0.2f,
              0.3f
        ));

        // Same camera pose as the step above; only the marker changes.
        program.Add(
           new Step(

              -0.3545672f,
              1.755774f,
              0.3157358f,

              18.98543f,
              133.5807f,
              359.9934f,

              defaultDuration,

              -0.07542086f,
              1.652286f,
              0.04370022f,

              0.1f,
              0.5f,
              0.1f
        ));

        program.Add(
           new Step(

              0.3023031f,
              1.695193f,
              0.3493414f,

              11.59427f,
              222.6192f,
              359.9935f,

              defaultDuration,

              0.06010604f,
              1.653961f,
              0.05019522f,

              0.1f,
              0.55f,
              0.1f
        ));

        program.Add(
           new Step(

              -0.1279356f,
              1.692053f,
              1.513173f,

              2.999873f,
              175.3514f,
              -0.00308702f,

              defaultDuration,

              -0.01167464f,
              1.65613f,
              0.1090522f,

              0.8f,
              0.9f,
              0.4f
        ));

        program.Add(
           new Step(

              -0.9234656f,
              1.933994f,
              1.48757f,

              16.92281f,
              88.2037f,
              0f,

              defaultDuration,

              -0.414133f,
              1.83065f,
              1.506312f,

              1f,
              2f,
              1f
        ));

        return program;
    }

    /// <summary>
    /// Upper-back scan of 50 steps with no narration names, using clips 1 to 50. At 10 minutes it
    /// divides evenly, 600 / 50 = 12 s each; at 30 minutes, 36 s. Many runs of steps share one
    /// camera pose and move only the marker.
    /// </summary>
    private List<Step> GetUpperBackProgram() {
        List<Step> program = new List<Step>();

        // Placeholder; PrepareBodyScan replaces every duration.
        int defaultDuration = 15;

        // The opening marker matches the last step of the quick scan in position and scale.
        program.Add(
           new Step(

              0.1201632f,
              1.858853f,
              3.742385f,

              16.7508f,
              181.9251f,
              0.001797312f,

              defaultDuration,

              -0.008405685f,
              0.8911905f,
              0.3924041f,

              3f,
              8f,
              0.1f
         ));
        program.Add(
           new Step(

              -0.04032278f,
              0.6515369f,
              1.189275f,

              29.98617f,
              183.3006f,
              0.002001002f,

              defaultDuration,

              -0.1178577f,
              -0.1447754f,
              0.1237254f,

              1f,
              0.4f,
              2f
        ));

        program.Add(
           new Step(

              -0.07770085f,
              0.6081133f,
              1.737159f,

              18.46974f,
              178.66f,
              0.003371878f,

              defaultDuration,

              -0.09115052f,
              0.2344847f,
              0.02399778f,

              0.9f,
              3.5f,
              1.5f
        ));

        program.Add(
           new Step(

              -1.32387f,
              0.8441572f,
              -0.3707585f,

              21.73554f,
              64.52699f,
              0.003452216f,

              defaultDuration,

              -0.1516838f,
              0.7174063f,
              0.01575279f,

              0.9f,
              2.5f,
              1.3f
        ));

        program.Add(
           new Step(

              1.224318f,
              0.8655338f,
              -0.6156425f,

              34.79898f,
              299.5657f,
              0.003590144f,

              defaultDuration,

              0.1729469f,
              -0.1380682f,
              0.06090546f,

              0.9f,
              0.5f,
              1.8f
        ));

        program.Add(
           new Step(

              0.6565661f,
              0.8384504f,
              1.194634f,

              33.59575f,
              204.8557f,
              0.003560285f,

              defaultDuration,

              0.1113219f,
              0.249505f,
              0.04757214f,

              0.9f,
              3f,
              1f
        ));

        program.Add(
           new Step(

              -0.2535636f,
              1.203626f,
              0.975924f,

              37.20538f,
              161.8841f,
              0.003742688f,

              defaultDuration,

              0.09344006f,
              0.6719389f,
              0.0958271f,

              0.9f,
              3f,
              1f
        ));

        program.Add(
           new Step(

              -0.1370142f,
              1.145249f,
              1.020354f,

              17.43834f,
              169.2739f,
              0.003145474f,

              defaultDuration,

              -0.01663136f,
              0.9952793f,
              0.1432362f,

              2f,
              1.5f,
              1f
        ));

        program.Add(
           new Step(

              -0.09691906f,
              1.407615f,
              0.9315982f,

              13.14117f,
              172.3676f,
              0.0030604f,

              defaultDuration,

              -0.03147697f,
              1.320982f,
              0.1649036f,

              2f,
              2f,
              1f
        ));

        program.Add(
           new Step(

              -1.02903f,
              1.380648f,
              0.4375534f,

              14.17245f,
              118.3951f,
              0.003072768f,

              defaultDuration,

              -0.2356994f,
              1.248227f,
              -0.03413582f,

              0.5f,
              2f,
              0.8f
        ));

        // Same camera pose as the step above; the marker moves down.
        program.Add(
           new Step(

              -1.02903f,
              1.380648f,
              0.4375534f,

              14.17245f,
              118.3951f,
              0.003072768f,

              defaultDuration,

              -0.2629895f,
              0.9508648f,
              0.0155015f,

              0.5f,
              2f,
              0.8f
        ));

        program.Add(
           new Step(

              -1.2472f,
              0.9813108f,
              -0.0049963f,

              16.92266f,
              89.86189f,
              0.003058312f,

              defaultDuration,

              -0.2629895f,
              0.76264f,
              0.05260324f,

              1f,
              1f,
              1f
        ));

        program.Add(
           new Step(

              0.7301936f,
              1.177955f,
              1.329869f,

              24.65757f,
              200.0422f,
              0.003353309f,

              defaultDuration,

              0.2722595f,
              0.7722101f,
              0.1124506f,

              1f,
              1f,
              1f
        ));

        // Same camera pose as the step above; the marker moves and reshapes.
        program.Add(
           new Step(

              0.7301936f,
              1.177955f,
              1.329869f,

              24.65757f,
              200.0422f,
              0.003353309f,

              defaultDuration,

              0.2865973f,
              1.020699f,
              0.1124506f,

              0.5f,
              1.5f,
              0.5f
        ));

        program.Add(
           new Step(

              0.418154f,
              1.676271f,
              0.9237151f,

              34.79892f,
              190.761f,
              0.003824337f,

              defaultDuration,

              0.2077429f,
              1.343042f,
              0.05651712f,

              0.5f,
              1.5f,
              0.5f
        ));

        program.Add(
           new Step(

              0.9464886f,
              1.87114f,
              -1.150104f,

              44.08088f,
              316.7555f,
              0.004597142f,

              defaultDuration,

              -0.01139379f,
              0.912281f,
              -0.0597744f,

              2f,
              1.5f,
              0.5f
        ));

        program.Add(
           new Step(

              -0.01885414f,
              1.216132f,
              -1.387569f,

              18.64155f,
              2.131615f,
              0.003393139f,

              defaultDuration,

              -0.01139379f,
              1.048688f,
              -0.0597744f,

              1.5f,
              0.2f,
              0.5f
        ));

        // This and the next step hold the camera pose of the step above while the marker changes.
        program.Add(
           new Step(

              -0.01885414f,
              1.216132f,
              -1.387569f,

              18.64155f,
              2.131615f,
              0.003393139f,

              defaultDuration,

              -0.01139379f,
              1.0676f,
              -0.05588198f,

              2f,
              0.9f,
              0.1f
        ));

        program.Add(
           new Step(

              -0.01885414f,
              1.216132f,
              -1.387569f,

              18.64155f,
              2.131615f,
              0.003393139f,

              defaultDuration,

              -0.08110213f,
              1.051306f,
              -0.06182861f,

              0.7f,
              0.7f,
              0.1f
        ));

        program.Add(
           new Step(

              0.07241368f,
              1.176359f,
              -1.074084f,

              22.76676f,
              355.6001f,
              0.003080052f,

              defaultDuration,

              0.06896186f,
              1.078359f,
              -0.04402637f,

              0.7f,
              0.7f,
              0.1f
        ));

        program.Add(
           new Step(

              -0.007791042f,
              1.350476f,
              -0.9846401f,

              16.75091f,
              359.725f,
              0.002959813f,

              defaultDuration,

              0.03001404f,
              1.317979f,
              -0.09912109f,

              0.2f,
              2f,
              0.1f
        ));

        // Same camera pose as the step above; only the marker changes.
        program.Add(
           new Step(

              -0.007791042f,
              1.350476f,
              -0.9846401f,

              16.75091f,
              359.725f,
              0.002959813f,

              defaultDuration,

              0.06936741f,
              1.372142f,
              -0.09912109f,

              0.7f,
              1f,
              0.1f
        ));

        program.Add(
           new Step(

              -0.0320282f,
              1.57086f,
              -0.6403551f,

              29.4704f,
              4.02288f,
              0.003242925f,

              defaultDuration,

              0.03377199f,
              1.389674f,
              -0.09396601f,

              0.3f,
              0.8f,
              0.1f
        ));

        // This and the next step hold the camera pose of the step above.
        program.Add(
           new Step(

              -0.0320282f,
              1.57086f,
              -0.6403551f,

              29.4704f,
              4.02288f,
              0.003242925f,

              defaultDuration,

              0.05797458f,
              1.455629f,
              -0.084548f,

              1f,
              0.8f,
              0.1f
        ));

        program.Add(
           new Step(

              -0.0320282f,
              1.57086f,
              -0.6403551f,

              29.4704f,
              4.02288f,
              0.003242925f,

              defaultDuration,

              0.1414695f,
              1.441182f,
              -0.0646081f,

              0.5f,
              0.5f,
              0.5f
        ));

        program.Add(
           new Step(

              0.2436459f,
              1.776672f,
              -0.4261642f,

              37.54912f,
              340.3029f,
              0.003318366f,

              defaultDuration,

              0.09487128f,
              1.470333f,
              -0.08053827f,

              1.2f,
              0.8f,
              0.5f
        ));

        // Same camera pose as the step above; only the marker changes.
        program.Add(
           new Step(

              0.2436459f,
              1.776672f,
              -0.4261642f,

              37.54912f,
              340.3029f,
              0.003318366f,

              defaultDuration,

              0.02625847f,
              1.53436f,
              -0.03542709f,

              0.5f,
              0.8f,
              0.5f
        ));

        program.Add(
           new Step(

              -0.004963398f,
              1.637367f,
              -0.5323696f,

              17.09457f,
              0.756196f,
              0.002717112f,

              defaultDuration,

              -0.002778769f,
              1.563773f,
              -0.06044054f,

              0.5f,
              1.2f,
              0.5f
        ));

        program.Add(
           new Step(

              -0.2796137f,
              1.575983f,
              -0.4958062f,

              15.54756f,
              24.30463f,
              0.002413126f,

              defaultDuration,

              -0.1108077f,
              1.455937f,
              -0.06968117f,

              1.2f,
              0.5f,
              0.5f
        ));

        // Same camera pose as the step above; only the marker changes.
        program.Add(
           new Step(

              -0.2796137f,
              1.575983f,
              -0.4958062f,

              15.54756f,
              24.30463f,
              0.002413126f,

              defaultDuration,

              -0.04949689f,
              1.504754f,
              -0.05242443f,

              0.5f,
              1f,
              0.5f
        ));

        program.Add(
           new Step(

              -0.02226114f,
              1.52387f,
              -0.7799335f,

              9.703394f,
              0.0682833f,

              0.002341382f,

              defaultDuration,

              -0.01367235f,
              1.459558f,
              -0.07938099f,

              2f,
              0.5f,
              0.5f
        ));

        program.Add(
           new Step(

              0.03861141f,
              1.535604f,
              -0.7755342f,

              10.56283f,
              355.5991f,
              0.001976088f,

              defaultDuration,

              -0.08226085f,
              1.415419f,
              -0.08648396f,

              0.3f,
              1f,
              0.5f
        ));

        // This and the next two steps hold the camera pose of the step above, giving four marker
        // positions from one view.
        program.Add(
           new Step(

              0.03861141f,
              1.535604f,
              -0.7755342f,

              10.56283f,
              355.5991f,
              0.001976088f,

              defaultDuration,

              -0.1158993f,
              1.406353f,
              -0.08844233f,

              0.8f,
              1f,
              0.5f
        ));

        program.Add(
           new Step(

              0.03861141f,
              1.535604f,
              -0.7755342f,

              10.56283f,
              355.5991f,
              0.001976088f,

              defaultDuration,

              -0.004544258f,
              1.444202f,
              -0.1177192f,

              2f,
              0.8f,
              0.5f
        ));

        program.Add(
           new Step(

              0.03861141f,
              1.535604f,
              -0.7755342f,

              10.56283f,
              355.5991f,
              0.001976088f,

              defaultDuration,

              -0.02484989f,
              1.341928f,
              -0.09641981f,

              2f,
              1.2f,
              0.5f
        ));

        program.Add(
           new Step(

              0.1101277f,
              1.457685f,
              -0.7774191f,

              4.890502f,
              350.4422f,
              0.001649546f,

              defaultDuration,

              -0.04874229f,
              1.354089f,
              -0.08012247f,

              0.3f,
              2f,
              0.5f
        ));

        program.Add(
           new Step(

              0.004692316f,
              1.221857f,
              -0.6843243f,

              8.843948f,
              357.8335f,
              0.001667461f,


              defaultDuration,

              -0.06669188f,
              1.115146f,
              -0.01655769f,

              0.7f,
              0.7f,
              0.5f
        ));

        // Same camera pose as the step above; only the marker changes.
        program.Add(
           new Step(

              0.004692316f,
              1.221857f,
              -0.6843243f,

              8.843948f,
              357.8335f,
              0.001667461f,


              defaultDuration,

              -0.007916212f,
              1.073212f,
              -0.04283905f,

              1.3f,
              0.4f,
              0.5f
        ));

        program.Add(
           new Step(

              0.001546144f,
              1.503841f,
              -1.062787f,

              19.15711f,
              358.6931f,
              0.001142351f,

              defaultDuration,

              -0.007916212f,
              1.310304f,
              -0.07772398f,

              2.5f,
              3f,
              1f
        ));

        program.Add(
           new Step(

              0.0778389f,
              1.584666f,
              -0.8223825f,

              355.6086f,
              354.5673f,
              0.0003963675f,

              defaultDuration,

              -0.001364946f,
              1.608629f,
              -0.06580162f,

              1f,
              1f,
              1f
        ));

        // The z angle is written in exponent form, about 0.00005 degrees.
        program.Add(
           new Step(

              0.876513f,
              1.500325f,
              0.2542777f,

              350.2801f,
              259.1698f,
              4.850765e-05f,

              defaultDuration,

              0.0510819f,
              1.575453f,
              0.009137154f,

              1f,
              1f,
              0.7f
        ));

        // Same camera pose as the step above; only the marker changes.
        program.Add(
           new Step(

              0.876513f,
              1.500325f,
              0.2542777f,

              350.2801f,
              259.1698f,
              4.850765e-05f,

              defaultDuration,

              0.08181691f,
              1.659351f,
              0.006553173f,

              0.3f,
              0.7f,
              1f
        ));

        program.Add(
           new Step(

              -0.02743149f,
              1.732519f,
              0.4952312f,

              10.73471f,
              177.3516f,
              0.0006029368f,

              defaultDuration,

              -0.007653475f,
              1.613895f,
              0.1173835f,

              0.54f,
              0.5f,
              0.3f
        ));

        program.Add(
           new Step(

              -0.03771853f,
              1.626407f,
              0.5010014f,

              356.1243f,
              175.9763f,
              0.0006235335f,

              defaultDuration,

              -0.01226091f,
              1.689024f,
              0.09224939f,

              0.54f,
              0.3f,
              0.3f
        ));

        program.Add(
           new Step(

              -0.5220623f,
              1.637146f,
              0.09819317f,

              4.031099f,
              98.62708f,
              0.0005779405f,

              defaultDuration,

              -0.08127689f,
              1.638075f,
              0.007237434f,

              0.2f,
              0.7f,
              1f
        ));

        program.Add(
           new Step(

              -0.08786058f,
              1.836155f,
              -0.4227262f,

              27.40779f,
              9.933113f,
              -0.0001687826f,

              defaultDuration,

              -0.0105834f,
              1.719543f,
              -0.07377291f,

              1f,
              1f,
              1f
        ));

        program.Add(
           new Step(

              0.3046107f,
              1.950921f,
              0.1739249f,

              42.53387f,
              239.1267f,
              -0.000271121f,

              defaultDuration,

              0.0003974438f,
              1.738378f,
              -0.002959728f,

              1f,
              1f,
              1f
        ));

        program.Add(
           new Step(

              0.06533599f,
              1.339391f,
              -1.170787f,

              4.202996f,
              355.6664f,
              -0.0004540547f,

              defaultDuration,

              0.01316643f,
              1.312724f,
              -0.2192707f,

              2f,
              3f,
              0.5f
        ));

        program.Add(
           new Step(

              0.05269337f,
              0.9496241f,
              -2.115007f,

              6.437354f,
              358.4163f,
              -0.000998373f,

              defaultDuration,

              -0.001610041f,
              0.8142319f,
              -0.2192707f,

              4f,
              10f,
              0.5f
        ));

        // Same camera angles and marker as the step above while the camera moves further back.
        // This is the last step, after which Update quits or reruns.
        program.Add(
           new Step(

              0.0844152f,
              1.079148f,
              -3.262517f,

              6.437354f,
              358.4163f,
              -0.000998373f,

              defaultDuration,

              -0.001610041f,
              0.8142319f,
              -0.2192707f,

              4f,
              10f,
              0.5f
        ));

        return program;
    }

    /// <summary>
    /// A scan of 16 steps with no narration names, using clips 1 to 16. At 10 minutes each step
    /// gets 600 / 16 = 37 s (592 s in all).
    /// </summary>
    private List<Step> GetRightLeftScan() {
        List<Step> program = new List<Step>();

        // Placeholder; PrepareBodyScan replaces every duration.
        int defaultDuration = 15;

        program.Add(
           new Step(
            -0.03964949f,
            1.537494f,
            2.145919f,

            20.70386f,
            178.9935f,
            0.008989247f,

            defaultDuration,

              -0.01813722f,
              1.363541f,
              0.1788616f,

              1.5f,
              2f,
              1f
        ));
        program.Add(
           new Step(
            0.6089432f,
            2.159713f,
            1.080828f,

            33.08012f,
            214.7486f,
            0.01022705f,

            defaultDuration,

              0.05441523f,
              1.677896f,
              0.01691866f,

              0.5f,
              1.5f,
              1f
        ));

        program.Add(
           new Step(
            -0.03506255f,
            1.560377f,
            0.7913232f,

            5.750086f,
            177.616f,
            0.00802495f,

            defaultDuration,

              0.02106285f,
              1.659693f,
              0.1436257f,

              0.4f,
              1f,
              0.1f
        ));

        program.Add(
           new Step(
            0.8871734f,
            1.896339f,
            -0.4884963f,

            28.09541f,
            298.2851f,
            0.0107689f,

            defaultDuration,

              0.1228857f,
              1.44698f,
              -0.04923248f,

              1.5f,
              0.5f,
              0.5f
        ));

        program.Add(
           new Step(
            1.486334f,
            1.45322f,
            0.6932817f,

            14.86007f,
            243.4505f,
            0.009780959f,

            defaultDuration,

              0.291554f,
              1.069024f,
              0.03882313f,

              1.5f,
              4f,
              0.7f
        ));

        program.Add(
           new Step(
            0.007098913f,
            1.019252f,
            -1.637686f,

            0.07765851f,
            1.191195f,
            0.006712511f,

            defaultDuration,

              0.0862565f,
              1.132437f,
              -0.09979534f,

              1f,
              4f,
              0.7f
        ));

        program.Add(
           new Step(
            -0.0678246f,
            1.472542f,
            1.553659f,

            14.68818f,
            177.6162f,
            0.00465942f,

            defaultDuration,

              0.07222724f,
              1.150377f,
              0.1711431f,

              1f,
              4f,
              0.7f
        ));

        program.Add(
           new Step(
            -0.05038786f,
            0.8003502f,
            1.769284f,

            17.43838f,
            175.8975f,
            0.004662895f,

            defaultDuration,

              0.08759427f,
              0.3732109f,
              0.3825846f,

              1.1f,
              5f,
              0.7f
        ));

        program.Add(
           new Step(
            -0.8585205f,
            2.110603f,
            1.029677f,

            34.11147f,
            137.7775f,
            0.06505277f,

            defaultDuration,

              -0.0553503f,
              1.710859f,
              0.007168293f,

              0.8f,
              1f,
              1f
        ));

        program.Add(
           new Step(
            -0.04093552f,
            1.86315f,
            0.9385505f,

            17.43841f,
            177.464f,
            0.05648415f,

            defaultDuration,

              -0.04003549f,
              1.691045f,
              0.07022047f,

              0.5f,
              1.5f,
              1f
        ));

        program.Add(
           new Step(
            -0.9120728f,
            1.721292f,
            -0.6523151f,

            25.00145f,
            49.41644f,
            0.05829194f,

            defaultDuration,

              -0.1408412f,
              1.425699f,
              -0.05181789f,

              1.3f,
              0.8f,
              0.8f
        ));

        program.Add(
           new Step(
            -1.081765f,
            1.243031f,
            0.7083116f,

            12.10989f,
            129.5017f,
            0.04802541f,

            defaultDuration,

              -0.2458781f,
              1.04882f,
              0.0560236f,

              1f,
              4.5f,
              0.9f
        ));

        program.Add(
           new Step(
            0.09521961f,
            0.750021f,
            -1.386511f,

            349.7646f,
            355.2397f,
            0.04497375f,

            defaultDuration,

              -0.08427978f,
              1.12036f,
              -0.1021709f,

              1f,
              4f,
              0.9f
        ));

        program.Add(
           new Step(
            0.01153207f,
            1.39395f,
            1.141215f,

            18.29784f,
            181.0724f,
            0.04542971f,

            defaultDuration,

              -0.07890987f,
              1.144791f,
              0.1784554f,

              1f,
              4f,
              0.9f
        ));

        program.Add(
           new Step(
            0.01409054f,
            0.2914047f,
            2.234224f,

            351.3116f,
            182.7682f,
            0.06100383f,

            defaultDuration,

              -0.09977007f,
              0.3388758f,
              0.170567f,

              1.1f,
              7f,
              1f
        ));

        // Last step, with the largest marker in this list. When its time runs out, Update quits or
        // reruns.
        program.Add(
           new Step(
            0.1952279f,
            0.3705435f,
            2.559204f,

            353.8898f,
            183.6304f,
            0.004381834f,

            defaultDuration,

              0.00508523f,
              0.6937723f,
              0.3590207f,
              3f,
              11f,
              0.7f
        ));

        return program;
    }

    /// <summary>
    /// Plays this object's own AudioSource as a cue on every call to SetIp, unless muted or
    /// Program.ting is off.
    /// </summary>
    private void MaybePlayTing() {
        if (frozeon) return;

        if (!Program.mute && Program.ting) GetComponent<AudioSource>().Play();
    }

    /// <summary>
    /// Loads and starts the current step's narration into the quit button's AudioSource. A numbered
    /// clip is tried first and the step's name second. A found clip switches the state to
    /// Narrating; otherwise the source is cleared and stopped and the state is left as the caller
    /// set it. When muted it returns before touching anything.
    /// </summary>
    private void MaybePlayNarration() {
        if (frozeon) return;

        if (Program.mute) return;

        // Clips are numbered from 1 by index in the step list, not by play position. Program 3 at
        // list index 4 loads 3/bodyscannarration<languageCode>/5 from Resources, even when
        // shuffling played that step first.
        string path = Program.scanProgramNumber + "/" + narrationResourceFolder + "/" + (1 + ips[GetIp()]);

        Debug.Log(path);

        // Releases the clip loaded for the previous step before loading the next one.
        if (narration != null) Resources.UnloadAsset(narration);

        narration = Resources.Load(path) as AudioClip;

        Step currentStep = currentProgram[ips[GetIp()]];

        // Fallback by name, used only when the numbered clip is missing and the step has a
        // non-empty name.
        if (narration == null && currentStep.narration.Length > 0) {
            path = Program.scanProgramNumber + "/" + narrationResourceFolder + "/" + currentStep.narration;
            narration = Resources.Load(path) as AudioClip;
        }

        // A found clip plays on the quit button's source, and Narrating makes Update wait for it
        // to end before timing the step.
        if (!Program.mute && narration != null) {
            quitbutton.GetComponent<AudioSource>().clip = narration;
            quitbutton.GetComponent<AudioSource>().Play();
            state = State.Narrating;
        } else {
            // No clip: the source is emptied so stay and MaybeClearNarration see no narration, and
            // the state is left unchanged.
            quitbutton.GetComponent<AudioSource>().clip = null;
            quitbutton.GetComponent<AudioSource>().Stop();
        }
    }

    /// <summary>
    /// Called each frame while Narrating. When the clip has ended, it is unloaded and cleared, and
    /// ContinuePlaying starts the step's timed part. With no clip assigned it changes nothing and
    /// the state stays Narrating.
    /// </summary>
    private void MaybeClearNarration() {
        if (frozeon) return;

        if (quitbutton.GetComponent<AudioSource>().clip != null) {
            // A source disabled by the app's pause holds its narration.
            if (quitbutton.GetComponent<AudioSource>().isPlaying || !quitbutton.GetComponent<AudioSource>().enabled) return;

            // Unloads the finished clip and clears the source before handing control back to timed
            // play.
            Resources.UnloadAsset(quitbutton.GetComponent<AudioSource>().clip);
            quitbutton.GetComponent<AudioSource>().clip = null;
            ContinuePlaying();
        }
    }

    /// <summary>
    /// Returns to timed play. Restarting the timer also drops the easing factor in Update back to
    /// 0, so camera and marker ease toward the same target for another 3500 ms.
    /// </summary>
    private void ContinuePlaying() {
        if (frozeon) return;

        state = State.Playing;
        currentStepStartTime = DateTime.Now;
    }

    /// <summary>
    /// Last clip loaded by MaybePlayNarration, kept so the next call can unload it.
    /// </summary>
    private AudioClip narration;

/// <summary>
/// Takes the step list from the PainfulThoughts component's eventualResult and clears enabled so
/// Start does not call Run. The component is switched on here and again in PreparePainfulThoughts.
/// </summary>
private List<Step> GetPainfulThoughtsProgram() {
    enabled = false;

    painfulThoughts.enabled = true;
    return painfulThoughts.eventualResult;
}

/// <summary>
/// Shifts a stored position by (+0.01, +0.19, -0.055): a stored (0, 1, 0) lands at (0.01, 1.19,
/// -0.055). It is applied to camera and marker positions, never to angles or scales.
/// </summary>
private Vector3 AdjustPosition(Vector3 recpos) {
    return new Vector3(recpos.x + 0.01f, recpos.y + 0.19f, recpos.z - 0.055f); // Empirically determined to put body scan origin center, for the stock camera rotational center, at 1 m away from camera
}

/// <summary>
/// Pauses or resumes the whole app through timeScale and frame rate, unlike stay, which pauses only
/// the program. Unity still calls Update at about one frame per second, and its step timers read
/// DateTime.Now, which timeScale does not slow. MaybeClearNarration treats the disabled narration
/// source as still narrating.
/// </summary>
public void PauseOrContinue(bool pause) {
    if (frozeon) return;

    if (pause) { // Pause
        Application.targetFrameRate = 1;
        Time.timeScale = 0;

        // Only a source that is playing is disabled, so a finished or empty one stays enabled.
        if (quitbutton.GetComponent<AudioSource>().isPlaying)
            quitbutton.GetComponent<AudioSource>().enabled = false;
    } else { // Resume
        // Restores the 30 fps cap set in Awake.
        Application.targetFrameRate = 30;
        Time.timeScale = 1;

        // Re-enables the narration source so MaybeClearNarration can see it finish and move on.
        if (quitbutton.GetComponent<AudioSource>() != null)
            quitbutton.GetComponent<AudioSource>().enabled = true;
    }
}

/// <summary>
/// Shows the help object cached in Awake and passes the topic to its Help component.
/// </summary>
public void help(string topic) {
    helpsystem.SetActive(true);
    helpsystem.GetComponent<Help>().Show(topic);
}

public void closehelp() {
    // Hides the help object again; the cached reference keeps it reachable for the next help call.
    helpsystem.SetActive(false);
}

}
