/*
 * Keeps one persistent Firebase manager that signs in anonymously, then reads and writes per-user
 * score records under "users" and applies ad settings from the "config" node. Sign-in finishes
 * asynchronously, and only a successful sign-in sets usersDatabaseReference and inilized. Score
 * methods called before that report failure (-1 or false) instead of querying. Push messages
 * either show the shared notification panel at once, or wait until the level's next game-over
 * event when a level is playing or paused.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Firebase;
using Firebase.Auth;
using Firebase.Database;
using Firebase.Messaging;
using UnityEngine;

public class FirebaseManager : MonoBehaviour
{
    //use when database url is missing from config files
    [SerializeField]
    private string editorURL = "https://game-project.example/";

    bool _firstDbLoad = true;

    public static FirebaseManager instance { get; private set; }
    public bool inilized { get; private set; }

    private DatabaseReference usersDatabaseReference;
    /// <summary>
    /// Builds the current user's node under "users" on each access, and stays null until sign-in
    /// has set usersDatabaseReference; the null-conditional means user.UserId is not read before
    /// then.
    /// </summary>
    private DatabaseReference mUserDatabaseReference
    {
        get
        {
            return usersDatabaseReference?.Child(user.UserId);
        }
    }

    private FirebaseAuth auth;
    private FirebaseUser user;

    void Awake()
    {
        // The first instance survives scene loads; any later copy destroys its own GameObject,
        // leaving the static instance unchanged.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(instance);
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        inilized = false;
    }
    // Start is called before the first frame update
    void Start()
    {
        Init();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void Init()
    {
        // Repeated calls do nothing once a sign-in has succeeded; before that, each call starts a
        // new sign-in and adds the handlers again.
        if (inilized) return;
        Debug.Log("initializing firebase");
        auth = FirebaseAuth.DefaultInstance;
        auth.StateChanged += AuthStateChanged;
        // Running the handler once with null args copies any user already signed in before the
        // subscription was made.
        AuthStateChanged(this, null);

        auth.SignInAnonymouslyAsync().ContinueWith(task =>
        {
            if (task.IsCanceled)
            {
                Debug.LogError("SignInAnonymouslyAsync was canceled.");
                return;
            }
            if (task.IsFaulted)
            {
                Debug.LogError("SignInAnonymouslyAsync encountered an error: " + task.Exception);
                return;
            }

            FirebaseUser newUser = task.Result;
            Debug.LogFormat("User signed in successfully: {0} ({1})",
                newUser.DisplayName, newUser.UserId);
            // The config listener and the users reference are set only on success; a canceled or
            // faulted sign-in leaves both score paths returning failure.
            SetupConfigListeners();//need to signin first
            usersDatabaseReference = FirebaseDatabase.DefaultInstance.RootReference?.Child("users");
            inilized = true;
        });

        // Messaging handlers and the topic subscription start right away without waiting for
        // sign-in; the topic carries the app version, so version 1.2 subscribes to
        // "/topics/news-1.2".
        FirebaseMessaging.TokenReceived += OnTokenReceived;
        FirebaseMessaging.MessageReceived += OnMessageReceived;

        // [START subscribe_topics]
        FirebaseMessaging.Subscribe("/topics/news-" + Application.version);
        Debug.Log("subscribing to FCM Topic: /topics/news-" + Application.version);
        // [END subscribe_topics]
    }

    void SetupConfigListeners()
    {
        FirebaseDatabase.DefaultInstance.GetReference("config").ValueChanged += HandleNewConfig;
    }

    void UnsetConfigListeners()
    {
        // NOTE: Calling this will stop ALL listeners on "config" node.

        FirebaseDatabase.DefaultInstance.GetReference("config").ValueChanged -= HandleNewConfig;
    }

    void HandleNewConfig(object sender, ValueChangedEventArgs args)
    {
        // A missing "interstitialtime" child gives a null value, which Convert.ToSingle turns into
        // 0 before it is passed on.
        var interstitialtime = System.Convert.ToSingle(args.Snapshot.Child("interstitialtime").Value);
        Debug.Log(interstitialtime);
        ResourceManager.UpdateAdSettings(interstitialtime);
    }

    // Track state changes of the auth object.
    void AuthStateChanged(object sender, System.EventArgs eventArgs)
    {
        // Compares references, so a change is logged as a sign-in only when a new non-null user
        // appears, and as a sign-out only when a previous user is replaced by null.
        if (auth.CurrentUser != user)
        {
            bool signedIn = user != auth.CurrentUser && auth.CurrentUser != null;
            if (!signedIn && user != null)
            {
                Debug.Log("Signed out " + user.UserId);
            }
            user = auth.CurrentUser;
            if (signedIn)
            {
                Debug.Log("Signed in " + user.UserId);
            }
        }
    }

    //write best score
    public void SaveBestScore(float score,string name)
    {
       // Overwrites the user's whole node with just name and score, and does not wait for the
       // write; with no user node yet, nothing is written and only the log runs.
       User newPlayer = new User(){name =name,score = score};
       string json = JsonUtility.ToJson(newPlayer);
        mUserDatabaseReference?.SetRawJsonValueAsync(json);
        Debug.Log("json:"+json);
	}

    public void LoadLeadersBoard(Action<bool, IEnumerable<User>> OnCompleted)
    {
        Debug.Log("LoadLeadersBoard");
        Debug.Log(usersDatabaseReference);
        if (usersDatabaseReference == null)
        {
            // Not signed in yet, or sign-in failed.
            OnCompleted?.Invoke(false, null);
            return;
        }
        usersDatabaseReference.OrderByChild("score").LimitToLast(100).GetValueAsync().ContinueWith
        (
           task =>
           {
               if (task.IsFaulted || task.IsCanceled || task.Result == null)
               {
                   OnCompleted?.Invoke(false, null);
               }
               else
               {
                   if (task.IsCompleted)
                   {
                       List<User> users = new List<User>();
                       foreach (var child in task.Result.Children)
                       {
                           Dictionary<string, object> dic = child.Value as Dictionary<string, object>;
                           // Entries lacking a dictionary value, "name" or "score" are dropped, so
                           // the list can hold fewer than 100 users.
                           if (dic!=null && dic.ContainsKey("name") && dic.ContainsKey("score"))
                           {
                               var score =dic["score"];
                               // Parsing the text form accepts the score whether the database
                               // returns it as a whole or a fractional number.
                               User newUser = new User(){name = (string)dic["name"],score = float.Parse(score.ToString())};
                               Debug.Log("User:"+JsonUtility.ToJson(newUser));
                               users.Add(newUser);
                           }
                       }
                        users.Reverse();
                       OnCompleted?.Invoke(true,users);
                       Debug.Log("Task Success");
                   }
                   else
                   {
                       Debug.Log("Task Failed");
                       OnCompleted?.Invoke(false,null);
                   }
               }
           });
    }

    public void GetBestScore(Action<float> OnCompleted)
    {
        // -1 means no score in every case: not signed in, a failed or canceled read, or a node
        // without "score".
        if (mUserDatabaseReference == null)
        {
            OnCompleted?.Invoke(-1);
            return;
        }

        mUserDatabaseReference.GetValueAsync().ContinueWith(task =>
        {
            Debug.Log("Complete retrieve:"+task.IsCompleted);
            if (!task.IsFaulted && !task.IsCanceled)
            {
                Dictionary<string, object> dic = task.Result.Value as Dictionary<string, object>;
                if (dic == null || !dic.ContainsKey("score"))
                {
                    OnCompleted?.Invoke(-1);
                    return;
                }

                Debug.Log("OnComplete:"+OnCompleted);
                OnCompleted?.Invoke( float.Parse(dic["score"].ToString()));
            }
            else
            {
                OnCompleted?.Invoke(-1);
            }
        });
    }

    public void OnTokenReceived(object sender, TokenReceivedEventArgs token)
    {
        Debug.Log("Received Registration Token");
    }

    public void OnMessageReceived(object sender, Firebase.Messaging.MessageReceivedEventArgs e)
    {
        Debug.Log("OnMessageReceived");
        SharedUIManager.notifciationPanel.SetMessage(e);
        // With no level, or a state other than PLAYING or PAUSED, the panel opens immediately;
        // otherwise the message is kept in the panel and shown after game over.
        if(LevelManager.instance == null || (LevelManager.instance.currentState != LevelManager.State.PLAYING && LevelManager.instance.currentState != LevelManager.State.PAUSED)){
            SharedUIManager.notifciationPanel.Show();
            return;
        }
        //on level
        LevelManager.OnGameOver += ShowNotifcationOnGameOver;
    }

    private void ShowNotifcationOnGameOver()
    {
        // The handler removes itself first, so each subscription shows the panel only once.
        LevelManager.OnGameOver -= ShowNotifcationOnGameOver;
        SharedUIManager.notifciationPanel.Show();
    }

    void OnDestroy()
    {
        if (auth != null)
        {
            auth.StateChanged -= AuthStateChanged;
            auth = null;
        }

        UnsetConfigListeners();
    }
}
