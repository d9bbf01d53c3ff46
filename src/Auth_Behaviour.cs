/*
 * Runs Google Play sign-in and then Firebase sign-in as a small state machine that is polled every
 * frame. StartGoogleLogin authenticates the local Play Games user, then queues a LoginEvent whose
 * action Update invokes on the queue head each frame. That action moves nState from the token
 * check, to Firebase credential sign-in, to waiting for FBManager.instance.newUser. The
 * asynchronous Firebase result reaches the state machine only through that shared newUser field.
 * When the head reaches STEP_4_EXIT, Update reports through OnProgressAuth and dequeues it;
 * failures before queuing set isForcedQuit instead, which Update reports once while the queue is
 * empty.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using Firebase.Auth;
using UnityEngine;
using Firebase.Analytics;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;


public class Auth_Behaviour : MonoBehaviour
{
    /// <summary>
    /// Receives true and the Play Games user id on success, or false and an empty string otherwise.
    /// </summary>
    public Action<bool, string> OnProgressAuth;

    bool isForcedQuit = false;

    /// <summary>
    /// Seconds an event may stay in the token-check step or the result-wait step before it is
    /// forced to exit.
    /// </summary>
    private float globalDelayedTime = 120f;

    public Queue<LoginEvent> _LoginEventQueue = new Queue<LoginEvent>();

    string google_localUserId = string.Empty;

    public class LoginEvent
    {
        public float time;
        public Action<LoginEvent> action;

        public void SetState(int nState)
        {
            this.nState = nState;
        }

        public int nState { get; private set; }
    }

    /// <summary>
    /// Steps of a LoginEvent's nState; a new event starts at 0, step 1.
    /// </summary>
    enum state
    {
        STEP_1_PLY_AUTH_STATE,
        STEP_2_FIREBASE_LOGIN_STATE,
        STEP_3_RESULT_STATE,
        STEP_4_EXIT,
    }
    public void Init(Action action)
    {
        isForcedQuit = false;

        IAPManager.instance.SingleTonInit();
        FBManager.instance.SingleTonInit(action);
    }

    public void StartGoogleLogin()
    {
        if (FBManager.instance.auth == null)
        {
            // Failure is not reported here; Update reports it on a later frame while the queue is
            // empty.
            isForcedQuit = true;
            return;
        }

        if (_LoginEventQueue.Count > 1)
        {
            isForcedQuit = true;
            return;
        }

        FBManager.instance.InitGooglePlayService();
        Social.localUser.Authenticate((bool success) =>
        {
            if (success == false)
            {
                isForcedQuit = true;
                return;
            }
            google_localUserId = Social.localUser.id;

            LoginEvent loginEvent = new LoginEvent();
            loginEvent.time = Time.time;

            _LoginEventQueue.Enqueue(loginEvent);
            // Each call advances at most one step; steps 1 and 3 stay where they are until their
            // condition holds, so Update keeps invoking the action every frame.
            loginEvent.action = new Action<LoginEvent>((LoginEvent e) =>
            {
                if (e.nState == (int)state.STEP_1_PLY_AUTH_STATE)
                {
                    if (!string.IsNullOrEmpty((Social.localUser as PlayGamesLocalUser).GetIdToken()))
                    {
                        e.SetState((int)state.STEP_2_FIREBASE_LOGIN_STATE);
                        // Clearing newUser before sign-in makes step 3 wait for the value TaskJob
                        // sets, not one left over from an earlier login.
                        FBManager.instance.newUser = null;
                    }
                }
                else if (e.nState == (int)state.STEP_2_FIREBASE_LOGIN_STATE)
                {
                    string idToken = (Social.localUser as PlayGamesLocalUser).GetIdToken();
                    Credential credential = GoogleAuthProvider.GetCredential(idToken, null);

                    FirebaseAuth taskAuth = FBManager.instance.auth;

                    TaskJob(taskAuth, credential);

                    // Moves on at once; step 3 waits for the sign-in result by polling newUser.
                    e.SetState((int)state.STEP_3_RESULT_STATE);
                }
                else if (e.nState == (int)state.STEP_3_RESULT_STATE)
                {
                    if (FBManager.instance.newUser != null)
                    {
                        
                        FBManager.instance.InitAnalytics(FBManager.instance.newUser.UserId);
                        e.SetState((int)state.STEP_4_EXIT);
                    }
                }
            });
        });
    }

    private void Update()
    {
        if (_LoginEventQueue.Count > 0)
        {
            LoginEvent loginEvent = _LoginEventQueue.Peek();

            if (loginEvent != null)
            {
                if (loginEvent.action != null)
                {
                    loginEvent.action.Invoke(loginEvent);
                }
            }

            // Seconds since the event was queued; for example, an event queued at 10 s reaches 121
            // at 131 s, which is over 120, so it exits. Step 2 has no timeout because it leaves on
            // the same call.
            float time = Time.time - loginEvent.time;
            if (loginEvent.nState == (int)state.STEP_1_PLY_AUTH_STATE || loginEvent.nState == (int)state.STEP_3_RESULT_STATE)
            {
                if (time > globalDelayedTime)
                {
                    loginEvent.SetState((int)state.STEP_4_EXIT);
                }
            }
            if (loginEvent.nState == (int)state.STEP_4_EXIT)
            {
                // Success depends only on newUser, so a timed-out event reports failure unless the
                // Firebase sign-in has finished.
                if (FBManager.instance.newUser != null)
                {
                    ProgressAuth(true, google_localUserId);
                }
                else
                {
                    ProgressAuth(false, string.Empty);
                }
                
                _LoginEventQueue.Dequeue();
            }
        }
        else
        {
            if (isForcedQuit)
            {
                ProgressAuth(false, string.Empty);
                isForcedQuit = false;
            }
        }
    }

    public void StartLoginAnonymous()
    {
        FirebaseAuth auth = FirebaseAuth.DefaultInstance;
        auth.SignInAnonymouslyAsync().ContinueWith(task =>
        {
            if (task.IsCompleted && !task.IsCanceled && !task.IsFaulted)
            {
                FirebaseUser newUser = task.Result;
            }
        });
    }

    private void TaskJob(FirebaseAuth auth, Credential credential)
    {
        // On cancel or fault nothing is set, so newUser stays null and the event times out in step
        // 3 and reports failure.
        auth.SignInWithCredentialAsync(credential).ContinueWith(task =>
        {
            if (task.IsCanceled)
            {
                return;
            }
            if (task.IsFaulted)
            {
                return;
            }
            FBManager.instance.newUser = task.Result;
            FirebaseAnalytics.SetUserId(task.Result.UserId);
        });
    }

    void ProgressAuth(bool success, string google_userId)
    {
        if (OnProgressAuth != null)
        {
            OnProgressAuth(success, google_userId);
        }
    }
}
