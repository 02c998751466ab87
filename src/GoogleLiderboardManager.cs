/*
 * Connects to Google Play Games and shows or updates one leaderboard through the
 * GooglePlayConnection and GooglePlayManager singletons. Awake stores the static instance and
 * subscribes to connection and score events; OnDestroy removes those handlers only while the
 * singletons still exist. ConnectButtonPress either starts a connection, after which
 * OnPlayerConnected opens the leaderboard once, or opens it directly when already connected.
 * Scores are submitted by leaderboard name, while showing, loading and resetting use the ID.
 * loadLeaderBoards fetches boards only when the friends all-time score is missing, and a one-shot
 * handler reports that score in a popup and the status bar.
 */
using UnityEngine;

public class GoogleLiderboardManager : MonoBehaviour {

    private const string LEADERBOARD_NAME = "leaderboard_best_scores";
    private const string LEADERBOARD_ID   = "YOUR_LEADERBOARD_ID";

    public static GoogleLiderboardManager instance;

    int score = 100;
    /// <summary>
    /// Makes OnPlayerConnected open the leaderboard only on the first connection during this
    /// object's life.
    /// </summary>
    bool isConnect = false;

    public static GoogleLiderboardManager GetInstance() {
        return instance;
    }

    private void Awake() {

        instance = this;

        GooglePlayConnection.ActionPlayerConnected += OnPlayerConnected;
        GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;
        GooglePlayManager.ActionScoreSubmited += OnScoreSubmited;
    }

    void Start () {
    }

    void OnDestroy() {
        // Unsubscribes from each singleton's events only while that singleton is still alive.
        if (!SA_Singleton<GooglePlayConnection>.IsDestroyed) {
            GooglePlayConnection.ActionPlayerConnected -= OnPlayerConnected;
            GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;
        }

        if (!SA_Singleton<GooglePlayManager>.IsDestroyed) {
            GooglePlayManager.ActionScoreSubmited -= OnScoreSubmited;
        }
    }

    public void ConnectButtonPress() {
        // When not connected, Connect starts sign-in and OnPlayerConnected shows the board later;
        // otherwise the board opens at once.
        if (GooglePlayConnection.State != GPConnectionState.STATE_CONNECTED) {
            SA_Singleton<GooglePlayConnection>.Instance.Connect();
        } else {

            showLeaderBoard();
        }
    }

    void GetAccs() {
        SA_Singleton<GooglePlayManager>.Instance.RetrieveDeviceGoogleAccounts();
    }


    void RetrieveToken () {
        SA_Singleton<GooglePlayManager>.Instance.LoadToken();
    }

    void showLeaderBoardsUI()
    {
        SA_Singleton<GooglePlayManager>.Instance.ShowLeaderBoardsUI();
    }

    void loadLeaderBoards() {
        GP_Leaderboard board = SA_Singleton<GooglePlayManager>.Instance.GetLeaderBoard(LEADERBOARD_ID);
        // Loads boards only if no friends all-time score is cached for the player. This requires
        // GetLeaderBoard to return a board for LEADERBOARD_ID.
        if (board.GetCurrentPlayerScore(GPBoardTimeSpan.ALL_TIME, GPCollectionType.FRIENDS) == null) {
            GooglePlayManager.ActionLeaderboardsLoaded += OnLeaderBoardsLoaded;
            SA_Singleton<GooglePlayManager>.Instance.LoadLeaderBoards();
        }
    }


    public void showLeaderBoard () {
        SA_Singleton<GooglePlayManager>.Instance.ShowLeaderBoardById(LEADERBOARD_ID);
    }

    /// <summary>
    /// Submits under LEADERBOARD_NAME, not LEADERBOARD_ID; the result comes back through
    /// OnScoreSubmited.
    /// </summary>
    public void submitScore (int _score) {
        SA_Singleton<GooglePlayManager>.Instance.SubmitScore(LEADERBOARD_NAME, _score);
    }

    void ResetBoard () {
        SA_Singleton<GooglePlayManager>.Instance.ResetLeaderBoard(LEADERBOARD_ID);
    }

    void OpenInbox () {
        SA_Singleton<GooglePlayManager>.Instance.ShowRequestsAccepDialog();
    }

    public void clearDefaultAccount() {
        SA_Singleton<GooglePlusAPI>.Instance.ClearDefaultAccount();
    }

    void OnLeaderBoardsLoaded(GooglePlayResult result) {
        // Detached first so this handler reacts only once per subscription made in
        // loadLeaderBoards.
        GooglePlayManager.ActionLeaderboardsLoaded -= OnLeaderBoardsLoaded;

        if (result.IsSucceeded) {
            // A successful load can still lack this board; the message reports that and returns
            // before its score is read.
            if (SA_Singleton<GooglePlayManager>.Instance.GetLeaderBoard(LEADERBOARD_ID) == null) {
                AN_PoupsProxy.showMessage("Leader boards loaded", LEADERBOARD_ID + " not found in leader boards list");
                return;
            }

            // Reads the friends all-time score as a long for both the status bar and the popup.
            SA_StatusBar.text = LEADERBOARD_NAME + "  score  " + SA_Singleton<GooglePlayManager>.Instance.GetLeaderBoard(LEADERBOARD_ID).GetCurrentPlayerScore(GPBoardTimeSpan.ALL_TIME, GPCollectionType.FRIENDS).LongScore.ToString();
            AN_PoupsProxy.showMessage(LEADERBOARD_NAME + "  score", SA_Singleton<GooglePlayManager>.Instance.GetLeaderBoard(LEADERBOARD_ID).GetCurrentPlayerScore(GPBoardTimeSpan.ALL_TIME, GPCollectionType.FRIENDS).LongScore.ToString());

        } else {
            SA_StatusBar.text = result.Message;
            AN_PoupsProxy.showMessage("Leader-Boards Loaded error: ", result.Message);
        }
    }

    void OnScoreSubmited(GP_LeaderboardResult result) {
    }

    void OnPlayerConnected() {
        if (!isConnect) {
            isConnect = true;
            showLeaderBoard();
        }
    }

    void ActionConnectionResultReceived(GooglePlayConnectionResult result) {
        // Only failures are surfaced, as a dialog showing the result code.
        if (result.IsSuccess) {

        }else {
            AndroidMessage.Create("Cnnection failed with code: ", result.code.ToString());
        }
    }

    void SignDialogComplete (AndroidDialogResult res) {
        if (res == AndroidDialogResult.YES) {
            // Connects with the first device account, so deviceGoogleAccountList must be filled
            // (see GetAccs) and non-empty.
            SA_Singleton<GooglePlayConnection>.Instance.Connect(SA_Singleton<GooglePlayManager>.Instance.deviceGoogleAccountList[0]);
        }
    }

    private void ActionOAuthTokenLoaded(string token) {
        AN_PoupsProxy.showMessage("Token Loaded", SA_Singleton<GooglePlayManager>.Instance.loadedAuthToken);
    }
}
