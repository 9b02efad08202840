/*
 * Downloads a BOX text and a PAC text (from a list in a server index file, or from paths handed
 * over through PlayerPrefs), parses them, and replays the game on a baseball field. startUp picks
 * the source, ReadFiles fetches both texts in order, and ParseData walks them line by line. While
 * it does so it fills shared scratch fields (text, style, outs, runners, scores, pitcher indices)
 * and calls PushBox and PushPac, which copy those fields into BoxScoreLine and GameEvent records
 * at the moment of the call. After parsing the state is Paused; while playing, Update starts
 * UpdatePlayback each time playbackDelay has passed, and it places pooled player objects on the
 * plates for the current event. OnGUI draws a screen for each State value, and clickPrev,
 * clickNext, JumpToInning and RecordOneInning move the event index directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BaseballReplay
{

public class GameController2 : MonoBehaviour
{
/// <summary>
/// Drives both Update and OnGUI: SelectFile or ReadingFiles while loading, Paused once parsing
/// ends, Game while playing, End after the last event, Error when a download fails.
/// </summary>
public State    state;
/// <summary>
/// Awake rewrites this to sit under the folder above Application.dataPath, so an inspector value of
/// "Data" becomes dataPath + "/../Data".
/// </summary>
public string   dataFileDirectory;

public GUISkin	guiSkin;

/// <summary>
/// Indexed by UpdatePlayback as 0 first base, 1 second base, 2 third base and 3 home plate; runners
/// walk these positions in order.
/// </summary>
public Transform[]  plates;
/// <summary>
/// Its name is swapped to the fielding team's current pitcher on every playback step, and
/// DisplayNames draws that name above it.
/// </summary>
public GameObject   pitcherPlayer;
/// <summary>
/// A fixed pool: Spawn activates the first inactive object and Remove deactivates it again. One
/// playback step can spawn a batter and three runners, and Spawn returns null when all are active,
/// so the pool should hold at least four.
/// </summary>
public GameObject[] playerCache;

/// <summary>
/// Shown or hidden every frame in Game and Paused from the current event's homerun flag.
/// </summary>
public Renderer homerunBoard;


/// <summary>
/// One entry per line of the server's index.txt; the selection grid shows them and boxSelection
/// indexes into them.
/// </summary>
List<string> boxFiles;
string boxText;
string pacText;


// Team A pitcher names and Team B pitcher names
public List<string> teamAPitchers;
/// <summary>
/// ParseData fills team A's list from the first pitching table found in the BOX text and team B's
/// from the second. Each GameEvent stores an index into these lists.
/// </summary>
public List<string> teamBPitchers;

public string gameTitle;

/// <summary>
/// Rebuilt on every GUI pass by InGameDisplay: the batter's name first, then the full play text
/// once the step is 60 percent of the way through its delay.
/// </summary>
public string currentCommentaryText;

/// <summary>
/// These three mirror the current event and are refreshed by InGameDisplay on each GUI pass.
/// </summary>
public int    currentInning;
public bool   isTopOfInning;
public string numberOfOuts;

/// <summary>
/// Set by DisplayScoreboardTab to the event at commentaryGameEventIndex, which lags the event on
/// the field.
/// </summary>
public GameEvent currentCommentaryGameEvent;


/// <summary>
/// Row chosen in the file grid; ReadFiles reads it only when it is called with empty paths.
/// </summary>
int boxSelection;
/// <summary>
/// Message text shown by DisplayError; set together with State.Error when a download fails.
/// </summary>
string errorCode;

/// <summary>
/// Update copies comentaryTabTarget (screen width minus 50) into screenRect.width every frame.
/// </summary>
Rect  comentaryTabRect;
float comentaryTabTarget;
Vector2 commentaryScrollPosition;

/// <summary>
/// Starts just below the screen (y = Screen.height) and DisplayBoxScores eases it up to 19 percent
/// of the height.
/// </summary>
Rect  boxDisplayTabRect;
float boxDisplayTabTarget;
Vector2 boxDisplayScrollPosition;


Vector2 boxScrollPosition = new Vector2( 0, 0);
/// <summary>
/// Area in which the mouse raycast looks for adverts. It is tested against Input.mousePosition,
/// whose origin is the bottom-left corner.
/// </summary>
Rect    screenRect = new Rect( 0, 120, 700, 550);

/// <summary>
/// Time of the last click on the file screen; a second click within 0.3 seconds loads the selected
/// file.
/// </summary>
float   doubleClickTime;



/// <summary>
/// Event shown on the field. commentaryGameEventIndex catches up to it only halfway through
/// UpdatePlayback, so the text trails the animation.
/// </summary>
public int currentGameEventIndex = 0;

/// <summary>
/// Seconds per event. Awake restores it from the PlayerPrefs key "playbackDelay"; delayMin and
/// delayMax give its range.
/// </summary>
public float    playbackDelay = 5f;
public float    delayMin = 1f;
public float    delayMax = 10f;
/// <summary>
/// Time the current event started; Update starts the next step once Time.time - lastPlayTime
/// exceeds playbackDelay. UpdatePlayback moves it back or forward to shorten or lengthen a step.
/// </summary>
private float   lastPlayTime = 0;
private float   lastPlaybackDelay = 0;

/// <summary>
/// Built once by PushPac(true) as a copy of pacTempArray; every display and playback method indexes
/// into it.
/// </summary>
public List <GameEvent> gameEvents;
public int commentaryGameEventIndex = 0;
/// <summary>
/// boxScoreText is the same list object as boxTempArray after PushBox(true), since it is assigned
/// rather than copied.
/// </summary>
public List< BoxScoreLine > boxScoreText;
public List< CommentaryText > commentaryText;

/// <summary>
/// 1-based inning to record. recordHalfInning true stops recording when the half changes; false
/// stops it only when the inning number grows.
/// </summary>
int recordingInning = 1;
bool recordingTop = true;
bool recordHalfInning = true;

/// <summary>
/// The upload form compares uploadMessage with exact strings such as "Authorizing...",
/// "Uploading..." and "Upload complete", so it serves as both status text and state.
/// </summary>
string uploadMessage = "Enter your YouTube login details or gmail address and password";
string username = string.Empty;
string password = string.Empty;
string title = "Baseball Replay Video";
string description = "Baseball replay video";
string tags = "baseball, strat-0-matic";

/// <summary>
/// Advert under the mouse from Update's raycast, or null; InGameDisplay draws its tooltip and a
/// click opens its url.
/// </summary>
Advert lastAdvert;

string[] args;


/// <summary>
/// Scratch fields that ParseData fills for one line and PushPac copies into a GameEvent. Their
/// values must be set before each PushPac call.
/// </summary>
bool inningTop = true;
string text = string.Empty;
public string teamAName = string.Empty;
public string teamBName = string.Empty;
string playersName = string.Empty;
string diceRoll = string.Empty;
string split = string.Empty;
string pitches = string.Empty;
string outs = "0";
/// <summary>
/// A value of -1 means the base took no part in the play. PushPac uses the previous event's codes
/// to carry runner names forward.
/// </summary>
int    homeBaseMoveTo = -1;       // 0 Out, 1 Single, 2 Double, 3 Triple, 4 HR
int    firstBaseMoveTo = -1;      // 0 Out, 2 Double, 3 Triple, 4 HR
int    secondBaseMoveTo = -1;     // 0 Out, 3 Triple, 4 HR
int    thirdBaseMoveTo = -1;      // 0 Out, 4 HR

// Video recording enabled, used to turn on and off depending on platform
public bool videoRecordingEnabled;

public CameraPosition cameraPosition;

// The current pitcher index for each team
int teamAPitcherIndex;
/// <summary>
/// Advanced by each "SUBSTITUTE P -" line for the team in the field. substitutePitcher marks only
/// that one event, because every PAC line clears it.
/// </summary>
int teamBPitcherIndex;
bool substitutePitcher;

/// <summary>
/// One entry per half inning, appended when its marker line is read; a run adds 1 to the last
/// entry. The r, h and e fields are running totals, with 1 for team A (batting in the top half) and
/// 2 for team B.
/// </summary>
List<int> scoreArray1;
List<int> scoreArray2;
int r1,h1,e1,r2,h2,e2;


bool isBold = false;
string style = "";

bool runnerOnFirstBase;
bool runnerOnSecondBase;
bool runnerOnThirdBase;

List<BoxScoreLine> boxTempArray;
List<GameEvent> pacTempArray;

/// <summary>
/// Index of the newest entry in tempCommentary; each GameEvent stores it so the view can find its
/// commentary line.
/// </summary>
int commentaryIndex = 0;

bool homerun;


/// <summary>
/// Base URL for the index and game files; names are appended to it directly, with no separator
/// added.
/// </summary>
string serverDataURL = string.Empty;


/// <summary>
/// Locks the screen to landscape, resolves the data folder, sizes the GUI tabs from the current
/// screen size, creates the parse lists, links the player pool and restores the saved playback
/// speed.
/// </summary>
void Awake()
{
    Screen.autorotateToPortrait = false;
    Screen.autorotateToLandscapeRight = true;
    Screen.autorotateToLandscapeLeft = true;
    Screen.autorotateToPortraitUpsideDown = false;
    Screen.orientation = ScreenOrientation.LandscapeLeft;


    // Example: with dataPath "/app/Data" and an inspector value of "games", this gives
    // "/app/Data/../games".
    dataFileDirectory = Application.dataPath + "/../" + dataFileDirectory;

    comentaryTabRect = new Rect(973,48,369,Screen.height-96);
    comentaryTabTarget = Screen.width - 50;

    // With a height of 768 the tab starts at y 768 and its target is about 146, so it slides up
    // into view.
    boxDisplayTabRect = new Rect(10, Screen.height, Screen.width*0.65f, Screen.height*0.69f);
    boxDisplayTabTarget = Screen.height*0.19f;


    scoreArray1 = new List<int>();
    scoreArray2 = new List<int>();


    boxTempArray = new List<BoxScoreLine>();
    pacTempArray = new List<GameEvent>();

    // Each player of the pool hides the others' names on home plate while it runs the home stretch.
    Player[] players = Array.ConvertAll(playerCache, go => go.GetComponent<Player>());
    // Every Player gets the same array, which includes itself; each object in playerCache must
    // carry a Player component.
    foreach (Player player in players)
        player.otherPlayers = players;

    // Only a value saved earlier under "playbackDelay" replaces the inspector default.
    if (PlayerPrefs.HasKey("playbackDelay") == true)
        playbackDelay = PlayerPrefs.GetFloat("playbackDelay");
}


/// <summary>
/// The startup runs as a coroutine because it has to wait for the index download.
/// </summary>
void Start()
{
	StartCoroutine(startUp());
}

/// <summary>
/// A BOX path in PlayerPrefs means the game was handed over directly, so the file list is skipped;
/// otherwise index.txt is fetched and the file screen is shown.
/// </summary>
IEnumerator startUp()
{
    Debug.Log("Starting up...");
    Screen.autorotateToPortrait = false;
    Screen.autorotateToLandscapeRight = true;
    Screen.autorotateToLandscapeLeft = true;
    Screen.autorotateToPortraitUpsideDown = false;
    Screen.orientation = ScreenOrientation.LandscapeLeft;
    Screen.orientation = ScreenOrientation.LandscapeLeft;
    // Falls back to a built-in base URL when no "serverDataURL" key is stored.
    serverDataURL = PlayerPrefs.GetString("serverDataURL", "http://replaydata.example/game");
    string boxPath = PlayerPrefs.GetString("dataFileBOX");
    string pacPath = PlayerPrefs.GetString("dataFilePAC");

    // File path if they are coming directly from the app
    if (string.IsNullOrEmpty(boxPath) == false)
    {

        // Both paths are relative to the server URL; the PAC path is read from its own key and is
        // not derived from the BOX name here.
        boxPath = serverDataURL + boxPath;
        pacPath = serverDataURL + pacPath;

        Debug.Log("Loading direct: " + boxPath);
        StartCoroutine(ReadFiles(boxPath, pacPath));
        state = State.ReadingFiles;

        // The handover keys are deleted so that the next launch shows the file list instead of
        // loading the same game again.
        PlayerPrefs.DeleteKey("dataFileBOX");
        PlayerPrefs.DeleteKey("dataFilePAC");
    }
    else
    {
		Debug.Log("Server URL:" + serverDataURL);

		// The index is a plain text list of BOX file names, one per line.
		string indexURL = serverDataURL + "index.txt";
		Debug.Log("Index URL:" + indexURL);
		WWW www = new WWW(indexURL);

		yield return www;

	    // A failed index download ends startup in State.Error with code D01 and the WWW error
	    // text.
	    if (www.error != null)
	    {
		    state = State.Error;
		    errorCode = "Error Code D01 - Problem loading BOX index file\n" + www.error;
		    yield break;
	    }

	    Debug.Log("Index data:" + www.text);
	    // Splitting on '\n' alone means each line, including an empty one after a final newline,
	    // becomes a selectable entry.
	    boxFiles = new List<string>(www.text.Split('\n'));

	    state = State.SelectFile;
	}
}


/// <summary>
/// Each frame: drive the playback timer, end a recording when the chosen span is over, track the
/// advert under the mouse, and handle a double click on the file list.
/// </summary>
void Update()
{
    screenRect.width = comentaryTabTarget;

    if (state == State.Game || state == State.RecordOneInning)
    {
        // The coroutine is started by name so that clickPrev, clickNext, JumpToInning and
        // RecordOneInning can stop it with StopCoroutine("UpdatePlayback"). In the normal path it
        // resets lastPlayTime before its first wait, so one step starts per elapsed delay.
        if (Time.time - lastPlayTime > playbackDelay)
        {
            StartCoroutine("UpdatePlayback");
        }

    }

    // Example: recording the top of 3 as a half inning stops at the first event of the bottom of
    // 3, or at inning 4. Recording the whole of 3 (top, not half) stops only at inning 4.
    if (state == State.RecordOneInning)
    {
        if (gameEvents[currentGameEventIndex].inning > recordingInning || (recordHalfInning && gameEvents[currentGameEventIndex].inningTop != recordingTop))
        {
            SendMessage("ConvertToJPG");
            state = State.End;
        }   
    }



    // Advert hover and clicks are handled only in Game and Paused; every other state clears
    // lastAdvert.
    if (state == State.Game || state == State.Paused)
    {
        if( screenRect.Contains( Input.mousePosition))
        {
            RaycastHit hit = new RaycastHit();
            // The ray reaches 1000 units; a hit object without an Advert component also sets
            // lastAdvert to null.
            Ray ray = Camera.main.ScreenPointToRay( Input.mousePosition);
            if( Physics.Raycast( ray, out hit, 1000))
            {
                lastAdvert = hit.collider.gameObject.GetComponent<Advert>();
            }
            else
            {
                lastAdvert = null;
            }

            if( Input.GetMouseButtonDown(0) && lastAdvert != null)
            {
                Application.OpenURL( lastAdvert.url);
            }
        }
        else
        {
            lastAdvert = null;
        }
        
        // Reads the event on the field, not the commentary event, so the board appears as soon as
        // a homerun step starts.
        homerunBoard.enabled = gameEvents[currentGameEventIndex].homerun;
    }
    else
    {
        lastAdvert = null;
    }


    

    if( state == State.SelectFile)
    {
        if( Input.GetMouseButtonDown(0))
        {
            // Two clicks within 0.3 seconds do the same as the Load Game button: load the
            // highlighted entry.
            if( Time.time - doubleClickTime < 0.3f)
            {
                StartCoroutine( ReadFiles( string.Empty, string.Empty));
                state = State.ReadingFiles;
            }
            else
            {
                doubleClickTime = Time.time;
            }
        }
    }
}


void OnGUI()
{
    // The skin is set on every pass so that the named styles ("ScoreboardBG", "BoxText" and so on)
    // come from guiSkin.
    GUI.skin = guiSkin;
    
	// Game, Paused and RecordOneInning draw the same set. End drops the names and InGameDisplay,
	// and RecordOneInningScreen shows the recording dialog in place of the playback controls.
	switch( state)
	{
	    case State.SelectFile:
	        DisplayFileSelect();
	        break;
	        
	    case State.ReadingFiles:
	        DisplayLoadingMessage();
	        break;

	    case State.Game:
	        DisplayNames();
	        DisplayComentaryTab();
	    	DisplayGameMenu();
        	DisplayScoreboardTab();
			DisplayPlaybackControls();
			InGameDisplay();
	
	        break;

	    case State.Paused:
	        DisplayNames();
	        DisplayComentaryTab();
	    	DisplayGameMenu();
        	DisplayScoreboardTab();
			DisplayPlaybackControls();
			InGameDisplay();
	
	        break;

	    case State.End:
	        DisplayComentaryTab();
	    	DisplayGameMenu();
        	DisplayScoreboardTab();
			DisplayPlaybackControls();
	        break;

	    case State.Error:
	        DisplayError();
	        break;  	    

	    case State.RecordOneInning:
	        DisplayNames();
	        DisplayComentaryTab();
	    	DisplayGameMenu();
        	DisplayScoreboardTab();
			DisplayPlaybackControls();
			InGameDisplay();
	        break;

	    case State.RecordOneInningScreen:
	        DisplayNames();
	        DisplayComentaryTab();
	    	DisplayGameMenu();
        	DisplayScoreboardTab();
			DisplayRecordOneInningScreen();
	        break;
    }

}

/// <summary>
/// Public so that a UI control can cycle the camera; the angle list is kept by cameraPosition.
/// </summary>
public void changeCamera()
{
    cameraPosition.NextAngle();
}



/// <summary>
/// Each file row is 30 pixels high in a single column, so the scroll content is boxFiles.Count * 30
/// pixels tall.
/// </summary>
void DisplayFileSelect()
{
    GUI.Box( new Rect(Screen.width*0.2f, Screen.height*0.1f, Screen.width*0.6f, Screen.height*0.8f), "Select File");


    
    GUI.Box( new Rect(Screen.width*0.21f, Screen.height*0.18f, Screen.width*0.58f, Screen.height*0.7f), "Box Files");
    boxScrollPosition = GUI.BeginScrollView(new Rect( Screen.width*0.21f, Screen.height*0.26f, Screen.width*0.58f, Screen.height*0.62f), boxScrollPosition, new Rect(0f, 0f, 220f, boxFiles.Count*30f));

    boxSelection = GUI.SelectionGrid( new Rect( 0, 0, Screen.width*0.56f, boxFiles.Count*30), boxSelection, boxFiles.ToArray(), 1);

    GUI.EndScrollView();

    GUI.Box( new Rect((Screen.width - 300f)/2f, Screen.height -60f, 300, 40), string.Empty);
    GUI.Box( new Rect((Screen.width - 300f)/2f, Screen.height -60f, 300, 40), string.Empty);
    // Empty paths tell ReadFiles to build the URLs from boxSelection.
    if( GUI.Button( new Rect((Screen.width - 300f)/2f, Screen.height -60f, 300, 40), "Load Game"))
    {
        StartCoroutine( ReadFiles( string.Empty, string.Empty));
        state = State.ReadingFiles;
    }

}


/// <summary>
/// Labels follow objects in world space: WorldToScreenPoint gives a bottom-origin point, so
/// Screen.height - pos.y flips it into GUI coordinates.
/// </summary>
void DisplayNames()
{
    GUIStyle style = new GUIStyle();
    style.alignment = TextAnchor.LowerCenter;
    style.normal.textColor = Color.white;
    style.fontSize = 19;

    // Go through and print names of the players currently on the field (that are visible)
    foreach( GameObject go in playerCache)
    {
        if( go.activeSelf)
        {
            // The 400-pixel label is centred on pos.x and bottom-aligned, which puts the text just
            // above the runner.
            Vector3 pos = Camera.main.WorldToScreenPoint( go.transform.position);
            GUI.Label(new Rect(pos.x - 200, Screen.height - pos.y - 100, 400, 100), go.name, style);
        }
    }
    
    // Print the name of the current pitcher on the mound
    if( pitcherPlayer.activeSelf)
    {
        // The offset is 80 here against 100 for runners, so the pitcher's name sits 20 pixels
        // lower.
        Vector3 pos = Camera.main.WorldToScreenPoint( pitcherPlayer.transform.position);
        GUI.Label(new Rect(pos.x - 200, Screen.height - pos.y - 80, 400, 100), pitcherPlayer.name, style);

    }
}



 void DisplayLoadingMessage()
{

    
    GUI.Box( new Rect((Screen.width - 300f)/2f, Screen.height*0.5f, 300, 50), "Loading Game...");
}


/// <summary>
/// The outer box is the frame; the inner box shows errorCode with its code and WWW error text.
/// </summary>
void DisplayError()
{
    GUI.Box( new Rect(Screen.width*0.1f, Screen.height*0.1f, Screen.width*0.8f, Screen.height*0.8f), "Error");

    GUI.Box( new Rect(Screen.width*0.11f, Screen.height*0.18f, Screen.width*0.78f, Screen.height*0.7f), errorCode);
}


/// <summary>
/// With playbackDelay 5, the first 3 seconds of a step show only the batter's name. UpdatePlayback
/// sets commentaryGameEventIndex at about 2.55 seconds, so after 3 seconds the full "name - text"
/// of the current play appears.
/// </summary>
void InGameDisplay()
{
    isTopOfInning = gameEvents[ currentGameEventIndex].inningTop;
    numberOfOuts = gameEvents[ currentGameEventIndex].outs;
    currentInning = gameEvents[ currentGameEventIndex].inning;


    if (Time.time - lastPlayTime > playbackDelay*0.6f)
    {
        if (gameEvents[commentaryGameEventIndex].playersName.Length > 0)
        {
            currentCommentaryText = gameEvents[ commentaryGameEventIndex].playersName + " - " + gameEvents[ commentaryGameEventIndex].text;
        }
        else
        {
            currentCommentaryText = gameEvents[ commentaryGameEventIndex].text;
        }
    }
    else
    {
        currentCommentaryText = gameEvents[ currentGameEventIndex].playersName;
    }



    // Display the tool tip over mouse for advertising tool tips
    if( lastAdvert != null)
    {
        // The mouse y is flipped and both axes are clamped so that the 200 by 50 tooltip stays
        // fully on screen.
        GUI.Box( new Rect(){ x = Mathf.Clamp( Input.mousePosition.x - 100f, 0, Screen.width - 200f),
                             y = Mathf.Clamp( Screen.height - Input.mousePosition.y - 50f, 0, Screen.height - 50f),
                              width = 200, height = 50},
                 lastAdvert.text, "AdvertBox");
    }
    
    
}


void DisplayComentaryTab()
{


}


/// <summary>
/// Only records which event the scoreboard should reflect; nothing is drawn here.
/// </summary>
void DisplayScoreboardTab()
{
    currentCommentaryGameEvent = gameEvents[ commentaryGameEventIndex];
}



void DisplayGameMenu()
{

}


void DisplayPlaybackControls()
{

}

/// <summary>
/// Walks back from the previous event to the nearest "***" inning marker. Example: at index 10 with
/// a marker at 4, both indices become 4. Index 0 is never visited, so with no marker it stops at 1,
/// and from index 0 or 1 nothing changes.
/// </summary>
public void clickPrev()
{
    StopCoroutine("UpdatePlayback");
    for( int i = currentGameEventIndex - 1; i > 0; i--)
    {
        currentGameEventIndex = i;
        commentaryGameEventIndex = i;
        
        if( gameEvents[i].text.Contains( "***"))
        {
            break;
        }
    }
}

/// <summary>
/// Playing means State.Game, where Update's timer advances events; anything else pauses.
/// </summary>
public void togglePlay(bool toggle)
{
    Debug.Log("Playe: " + toggle.ToString());
    
    if (toggle == true)
        state = State.Game;
    else
        state = State.Paused;
}

/// <summary>
/// Walks forward to the next "***" marker; with none left it ends on the last event, and from the
/// last event nothing changes.
/// </summary>
public void clickNext()
{
    StopCoroutine("UpdatePlayback");
    for( int i = currentGameEventIndex + 1; i < gameEvents.Count; i++)
    {
        currentGameEventIndex = i;
        commentaryGameEventIndex = i;

        if( gameEvents[i].text.Contains( "***"))
        {
            break;
        }
    }
}


void DisplayBoxScores()
{
    // Lerp with Time.deltaTime * 6 closes a share of the remaining distance each frame, so the tab
    // slows as it nears its target.
    boxDisplayTabRect.y = Mathf.Lerp( boxDisplayTabRect.y, boxDisplayTabTarget, Time.deltaTime * 6f);
        GUI.BeginGroup( boxDisplayTabRect, string.Empty, "ScoreboardBG");
        boxDisplayScrollPosition = GUI.BeginScrollView(new Rect( 10, 10, 640, 500), boxDisplayScrollPosition, new Rect(0f, 0f, 620, boxScoreText.Count*15f));
            for( int i = 0; i < boxScoreText.Count; i++)
            {
                GUI.Label( new Rect( 5, 15*i, 600, 15), boxScoreText[i].text, boxScoreText[i].style);
            }
        GUI.EndScrollView();
        GUI.EndGroup();
}


/// <summary>
/// Two boxes share one rectangle: the first draws the background style and the second the centred
/// text.
/// </summary>
void DisplayPostProcessingBar()
{
    GUI.Box( new Rect( Screen.width*0.1f, Screen.height*0.4f, Screen.width*0.8f, Screen.height*0.1f), string.Empty, "ScoreboardBG");
    GUI.Box( new Rect( Screen.width*0.1f, Screen.height*0.4f, Screen.width*0.8f, Screen.height*0.1f), "Processing Video", "Centered");

}

/// <summary>
/// Each field writes back into its own string on every GUI pass, which is how immediate-mode GUI
/// keeps edited values.
/// </summary>
void DisplayYoutubeUpload()
{
    GUI.Box( new Rect( Screen.width*0.2f, 10, Screen.width*0.6f, 60), "YouTube Uploader", "ScoreboardBG");
    GUI.Box( new Rect( Screen.width*0.1f, 80, Screen.width*0.8f, Screen.height-90), string.Empty, "ScoreboardBG");
    
    
    GUI.Label( new Rect( Screen.width*0.1f+20, 95, Screen.width*0.8f, Screen.height*0.8f), "Username");
    username = GUI.TextField( new Rect( Screen.width*0.1f+200, 95, Screen.width*0.55f, 40), username);
    
    
    GUI.Label( new Rect( Screen.width*0.1f+20, 140, Screen.width*0.8f, Screen.height*0.8f), "Password");
    password = GUI.PasswordField( new Rect( Screen.width*0.1f+200, 140, Screen.width*0.55f, 40), password, '*');
    
    GUI.Label( new Rect( Screen.width*0.1f+20, 205, Screen.width*0.8f, Screen.height*0.8f), "Title");
    title = GUI.TextField( new Rect( Screen.width*0.1f+200, 205, Screen.width*0.55f, 40), title);
    
    
    GUI.Label( new Rect( Screen.width*0.1f+20, 250, Screen.width*0.8f, Screen.height*0.8f), "Description");
    description = GUI.TextArea( new Rect( Screen.width*0.1f+200, 250, Screen.width*0.55f, Screen.height-480), description);
    
    
    GUI.Label( new Rect( Screen.width*0.1f+20, Screen.height-200, Screen.width*0.8f, Screen.height*0.8f), "Tags");
    tags = GUI.TextField( new Rect( Screen.width*0.1f+200, Screen.height-200, Screen.width*0.55f, 40), tags);

    if( uploadMessage != "Upload complete")
    {
        // GUI.Button is evaluated first, so the button is always drawn; UploadVideo runs only when
        // no authorization or upload is in progress.
        if( GUI.Button(new Rect(Screen.width/2-220, Screen.height-135, 200, 30), "Upload") &&
            uploadMessage != "Authorizing..." &&
            uploadMessage != "Uploading..." &&
            uploadMessage != "Upload complete")
        {
            UploadVideo();
        }
        // Cancel and Done both reset uploadMessage to its starting prompt, which brings back the
        // Upload and Cancel buttons.
        if( GUI.Button(new Rect(Screen.width/2+20, Screen.height-135, 200, 30), "Cancel"))
        {
            uploadMessage = "Enter your youtube login details or gmail address and password";
        }
    }
    else
    {
        if( GUI.Button(new Rect(Screen.width/2-100, Screen.height-135, 200, 30), "Done"))
        {
            uploadMessage = "Enter your youtube login details or gmail address and password";
        }
    }

    
    GUI.Box( new Rect( Screen.width*0.1f+20, Screen.height-100, Screen.width*0.8f - 40, 80), string.Empty, "ScoreboardBG");
    GUI.Label( new Rect( Screen.width*0.1f+25, Screen.height-90, Screen.width*0.8f - 60, 80), uploadMessage, "BoxText");
}


/// <summary>
/// Lets the user pick an inning and a half to record; the choice goes to RecordOneInning.
/// </summary>
void DisplayRecordOneInningScreen()
{
    GUI.Box( new Rect( 15, Screen.height*0.2f, Screen.width*0.65f, Screen.height*0.65f), string.Empty, "ScoreboardBG");
    GUI.Box( new Rect( 15, Screen.height*0.2f, Screen.width*0.65f, Screen.height*0.65f), "\nWould you like to record an inning?");
    
    
    
    GUI.Label( new Rect( 40, 340, 200, 200), "Inning:");
    // The inning is clamped between 1 and the inning of the last event.
    if( GUI.Button( new Rect( 210, 350, 30, 30), "<"))
    {
        recordingInning--;
        if( recordingInning < 1)
        {
            recordingInning = 1;
        }
    }
    GUI.Box( new Rect( 240, 340, 60, 50), recordingInning.ToString());
    if( GUI.Button( new Rect( 300, 350, 30, 30), ">"))
    {
        recordingInning++;
        if( recordingInning > gameEvents[gameEvents.Count-1].inning)
        {
            recordingInning = gameEvents[gameEvents.Count-1].inning;
        }
    }


    if( GUI.Button( new Rect( 400, 340, 200, 30), "Top"))
    {   
        RecordOneInning( recordingInning, true, true);
    }
    // When the selected inning is the last one and the last event is in the top half, there is no
    // bottom half, so both Bottom and Whole Inning are hidden.
    if( recordingInning == gameEvents[gameEvents.Count-1].inning && 
        gameEvents[gameEvents.Count-1].inningTop == true)
    {
        GUI.Box( new Rect( 400, 380, 200, 30), "(No Bottom Inning)", "PlayerName");
    }
    else
    {
        if( GUI.Button( new Rect( 400, 380, 200, 30), "Bottom"))
        {   
            RecordOneInning( recordingInning, false, true);
        }
        
	    // A whole inning starts at the top marker with recordHalfInning false, so Update stops
	    // only when the inning number grows.
	    if( GUI.Button( new Rect( 400, 420, 200, 30), "Whole Inning"))
	    {   
	        RecordOneInning( recordingInning, true, false);
	    }
	}
    
    
    
    GUI.Label( new Rect( 40, 480, 200, 200), "Frame Rate:");
    if( GUI.Button( new Rect( 210, 490, 30, 30), "<"))
    {   
    }
    if( GUI.Button( new Rect( 300, 490, 30, 30), ">"))
    {   
    }
    GUI.Label( new Rect( 400, 470, 200, 50), "(higher frame rates take longer to process)", "PlayerName");
    
    
    // Cancel returns to Game, where playback runs again.
    if( GUI.Button( new Rect( 250, 600, 200, 30), "Cancel"))
    {   
        state = State.Game;
    }
}



void UploadVideo()
{

}


/// <summary>
/// Each listed character is replaced by an entity-style token in sequence. "&amp;" is handled first
/// so that the ampersands introduced by later replacements are not escaped a second time.
/// </summary>
string EscapeURL(string s) {
	//can add or remove escape characters as needed
	string temp = s.Replace("&", "&amp;");
	temp = temp.Replace("#", "&#23;");
	temp = temp.Replace("\"", "&quot;");
	temp = temp.Replace("'", "&#39;");
	temp = temp.Replace("<", "&lt;");
	temp = temp.Replace(">", "&gt;");
	temp = temp.Replace("€", "&euro;");
	temp = temp.Replace(" ", "&nbsp;");
	temp = temp.Replace("$", "&#24;");
	temp = temp.Replace("+", "&#2B;");
	temp = temp.Replace(",", "&#2C;");
	temp = temp.Replace("/", "&#2F;");
	temp = temp.Replace(":", "&#3A;");
	temp = temp.Replace(";", "&#3B;");
	temp = temp.Replace("=", "&#3D;");
	temp = temp.Replace("?", "&#3F;");
	temp = temp.Replace("@", "&#40;");
	temp = temp.Replace("%", "&#25;");
	temp = temp.Replace("£", "&pound;");
	return temp;
}

/// <summary>
/// Reverses only the "&amp;quot;" and "&amp;#39;" tokens; every other token from EscapeURL is left
/// as it is.
/// </summary>
string UnEscapeURL(string s) 
{
	//can add or remove escape characters as needed
	string temp = s.Replace("&quot;", "\"");
	temp = temp.Replace("&#39;", "'");
	return temp;
}

/// <summary>
/// Ends as soon as uploadMessage is no longer "Authorizing...", or after 30 seconds, when it sets a
/// failure message.
/// </summary>
IEnumerator StartAuthTimer()
{

	float currTime = Time.time;
	// The loop yields a frame between checks, so Time.time and the message can change.
	while(uploadMessage == "Authorizing...")
	{
		if(Time.time - currTime > 30 )
		{
			uploadMessage = "Authorization failed\nCheck username/password and internet connection";
			break;
		}
		yield return null;
	}
}


/// <summary>
/// Fetches the BOX text and then the PAC text, stopping with State.Error (codes 03 and 04) on the
/// first failure, and finally starts ParseData.
/// </summary>
IEnumerator ReadFiles( string boxPath, string pacPath)
{
    string boxURL = "file://" + boxPath;
    string pacURL = "file://" + pacPath;
    // Empty paths mean the entry picked from the index. Its name is URL-escaped and joined to
    // serverDataURL.
    if( boxPath == string.Empty)
    {
        boxURL = serverDataURL + WWW.EscapeURL(boxFiles[boxSelection]);
        // Every "BOX" in the full URL becomes "PAC": "game1BOX.txt" gives "game1PAC.txt".
        pacURL = boxURL.Replace("BOX", "PAC");
    }
    else
    {
        boxURL = boxPath;
        pacURL = pacPath;
    }
    
    Debug.Log("Loading BOX file from mobile web: " + boxURL);
    print(boxURL);
    // The PAC request starts only after the BOX text has arrived.
    WWW www = new WWW(boxURL);
    yield return www;
    if (www.error == null)
    {
        boxText = www.text;  
    }
    else
    {
        state = State.Error;
        errorCode = "Error Code 03 - Problem loading BOX file\n" + www.error;
        yield break;
    }


    Debug.Log("Loading PAC file: " + pacURL );
    www = new WWW(pacURL);
    yield return www;
    if (www.error == null)
    {
        pacText = www.text;
    }
    else
    {
        state = State.Error;
        errorCode = "Error Code 04 - Problem loading PAC file\n" + www.error;
        yield break;
    }

    StartCoroutine(ParseData());
}


/// <summary>
/// Turns the BOX text into styled display lines and pitcher lists, then turns the PAC text into
/// GameEvents and commentary, while keeping running scores and runner state.
/// </summary>
IEnumerator ParseData()
{
    Debug.Log("Parsing...");

    // Parse BOX file
    string[] sLines = boxText.Split('\n');
    // Lines are split on '\n' only, so a trailing '\r' can remain; that is why the "[2]" test
    // trims it first.
    string[] pLines = pacText.Split('\n');

    // Hands one frame back to the engine before the parse.
    yield return null;

    
    // Parse box file
    if( sLines != null && pLines != null)
    {
        // The first line must be at least 5 characters long for the "Event" check below.
        if( sLines.Length >= 1 && pLines.Length >= 1)
        {
            int i = 0;

            // if the file description is there
            if (sLines[i].Substring(0, 5) == "Event")
            {
                // The title line is fixed-width: Substring(12, 57) takes characters 12 to 68.
                i += 1;
            }

            gameTitle = sLines[i].Substring(12, 57);
		    gameTitle = gameTitle.Trim();

            // This block is used to gather the pitcher names for each team
            // This is found in the box file. It usualy appears half way into a box file
            for (i = 0; i < sLines.Length; i++)
            {
                // The loop restarts at 0, so the description and title lines are pushed as box
                // text as well. Lines under 3 characters, such as a lone '\r', become empty
                // BoxText rows.
                if (sLines[i].Length < 3)
                {
                    text = string.Empty;
                    style = "BoxText";
                    PushBox( false);
                }
                else if (sLines[i].TrimEnd('\r') == "[2]")
                {
				    // A "[2]" line becomes a blank row.
				    text = string.Empty;
				    style = "BoxText";
		            PushBox( false);
		        }
		        else if( sLines[i].Substring(0, 3) == "[1]")
		        {
				    // The "[1]" marker is removed and the row is shown bold; such rows can be the
				    // header of a pitching table.
				    text = sLines[i].Replace("[1]", string.Empty);
				    style = "Bold";
		            PushBox( false);

                    // == pitcher and batter list
                    // The reason for getting the pithcer names is that they are not included to the pac file
                    // this creates problems when the pitcher has to be changed. This should not be a problem with the batters.
                    // Hence the reason for not creating an array for the batters names.
                    // This is also used when you skip to an inning, you want to see the correct pitcher
                    if (this.text.Contains("IP       H   R  ER  BB  SO  HR  PC    ERA") || 
                        this.text.Contains("IP       H   R  ER  BB  SO  HR    ERA"))
                    {
                        // Gets the team name is we don't have it already
                        // This block gets either Team 1 or Team 2 name
                        int lineIndex = i;
                        if (teamAName == string.Empty)
                        {
                            // The team name is what precedes " (" or " IP". Example: "Bears (5-3)
                            // ..." has "(" at 6, so Substring(0, 5) gives "Bears".
                            if (this.text.IndexOf("(") > 0)
                            {
                                teamAName = this.text.Substring(0, this.text.IndexOf("(") - 1);
                            }
                            else
                            {
                                teamAName = this.text.Substring(0, this.text.IndexOf("IP") - 1);
                            }

                            teamAName = teamAName.Trim();

                            // get pitcher names
                            List<string> pitchers = new List<string>();
                            // Reads the rows after the header until one contains "Totals"; the
                            // loop has no other way out. lineIndex moves separately from i, so
                            // these rows are also pushed later as plain box text.
                            while (true)
                            {
                                lineIndex++;
						        if( sLines[lineIndex].Contains("Totals"))
						        {
                                    teamAPitchers = pitchers;
						            break;
						        }
                                
						        // The name ends at the first double space, clamped to 1..27
						        // characters. Example: "Smith  7.0" gives "Smith"; a line with no
						        // double space gives its first character only.
						        int index = Mathf.Clamp(sLines[lineIndex].IndexOf("  "), 1, 27);
						        string pitcher = sLines[lineIndex].Substring(0, index);
						        // A bracketed note is cut back to the last space before "(": "J.
						        // Smith (W, 3-1)" becomes "J. Smith".
						        if( pitcher.IndexOf("(") > 0)
						        {
						            for( int j = pitcher.IndexOf("("); j > 0; j--)
						            {
						                if( pitcher[j] == ' ')
						                {
						                    pitcher = pitcher.Substring(0, j);
						                    break;
						                }
						            }
						        }
						        pitchers.Add(pitcher.Trim());
						    }
						}
                        else if (teamBName == string.Empty)
                        {
                            if (this.text.IndexOf("(") > 0)
                            {
                                teamBName = this.text.Substring(0, this.text.IndexOf("(") - 1);
                            }
                            else
                            {
                                teamBName = this.text.Substring(0, this.text.IndexOf("IP") - 1);
                            }

                            teamBName = teamBName.Trim();

                            // get pitcher names
                            List<string> pitchers = new List<string>();
                            while (true)
                            {
                                lineIndex++;
						        if( sLines[lineIndex].Contains("Totals"))
						        {
                                    teamBPitchers = pitchers;
						            break;
						        }
                                
						        int index = Mathf.Clamp(sLines[lineIndex].IndexOf("  "), 1, 27);
						        string pitcher = sLines[lineIndex].Substring(0, index);
						        if( pitcher.IndexOf("(") > 0)
						        {
						            for( int j = pitcher.IndexOf("("); j > 0; j--)
						            {
						                if( pitcher[j] == ' ')
						                {
						                    pitcher = pitcher.Substring(0, j);
						                    break;
						                }
						            }
						        }
						        pitchers.Add(pitcher.Trim());
						    }
                        }
                    }

		        }
		        else
		        {
				    // Every other line is shown verbatim with the plain style.
				    style = "BoxText";
				    text = sLines[i];
        		    PushBox(false);
		        }

                
            }
        
            // Done with the box file
            PushBox(true);

            // Commentary is collected locally and published to commentaryText only after the whole
            // PAC text has been read.
            List<CommentaryText> tempCommentary = new List<CommentaryText>();

            yield return null;

            // An empty first entry, so real commentary starts at index 1.
            tempCommentary.Add(new CommentaryText());

            outs = "0";

            for (i = 0; i < pLines.Length; i++)
            {
                // Lines under 3 characters produce no event.
                if (pLines[i].Length < 3)
                {
                    continue;
                }


                // Set initial state of variables

                this.text = string.Empty;
		        // Per-line fields are cleared here. inningTop, currentInning, outs, the pitcher
		        // indices and the score totals carry over from line to line.
		        substitutePitcher = false;
		        playersName = string.Empty;
		        diceRoll = string.Empty;
		        split = string.Empty;
		        pitches = string.Empty;
		        isBold = false;
				runnerOnFirstBase = false;
				runnerOnSecondBase = false;
				runnerOnThirdBase = false;
		        homeBaseMoveTo = -1;       // 0 Out, 1 Single, 2 Double, 3 Triple, 4 HR
		        firstBaseMoveTo = -1;      // 0 Out, 2 Double, 3 Triple, 4 HR
		        secondBaseMoveTo = -1;     // 0 Out, 3 Triple, 4 HR
		        thirdBaseMoveTo = -1;      // 0 Out, 4 HR
		        homerun = false;

                
	
	            // The PAC file is parsed here
	            // Each play is read into a GameEvent class.
		        if( pLines[i].Contains("[2]"))
		        {
				    // A "[2]" line becomes an event with empty text and no batter, so
				    // UpdatePlayback spawns no batter and moves straight on.
				    text = string.Empty;
				    isBold = false;
		            PushPac( false);
		        }
		        else
		        {
		        // The "[1]" prefix is cut off before the column offsets below are applied, so bold
		        // lines use the same layout.
		        if( pLines[i].Substring( 0, 3) == "[1]")
		        {
				    pLines[i] = pLines[i].Substring(3);
				    isBold = true;
		        }
		        else
		        {
				    isBold = false;
		        }



		        // currentInning starts at 0, so the first top marker makes it 1. The marker text
		        // contains "***", which the navigation methods search for, and PushPac gives such
		        // events no runner names, so the bases start empty.
		        if( pLines[i].Contains("*** TOP OF INNING"))
		        {
				    currentInning += 1;
				    scoreArray1.Add(0);                 
				    inningTop = true;
		            text = pLines[i];
		            outs = "0";
				    runnerOnFirstBase = false;
				    runnerOnSecondBase = false;
				    runnerOnThirdBase = false;
		    		playersName = string.Empty;
				      diceRoll = string.Empty;
				      split = string.Empty;
				      pitches = string.Empty;
		            PushPac( false);
		        }
		        else if( pLines[i].Contains("*** BOTTOM OF INNING"))
		        {
				    // A bottom marker keeps the inning number and opens a new scoreArray2 entry.
				    scoreArray2.Add(0);                
				    inningTop = false;
		            text = pLines[i];
		            outs = "0";
				    runnerOnFirstBase = false;
				    runnerOnSecondBase = false;
				    runnerOnThirdBase = false;
		    		playersName = string.Empty;
				      diceRoll = string.Empty;
				      split = string.Empty;
				      pitches = string.Empty;
		            PushPac( false);
		        }
		        else if( pLines[i].Contains("SUBSTITUTE P -"))
		        {
				    // Example: in the top of 5, "SUBSTITUTE P - Jones" moves teamBPitcherIndex
				    // from 0 to 1, so later events show teamBPitchers[1]. The top half means team
				    // B is fielding.
				    pLines[i] = pLines[i].Replace("SUBSTITUTE P -", string.Empty);
				    pLines[i] = pLines[i].Trim();

		            text = "SUBSTITUTE P - " + pLines[i];

				    if( inningTop == true)
				    {
		                tempCommentary.Add( new CommentaryText( this.text,
		                                                       "CommentaryT",
		                                                       "CommentarySubheadingT"));
		            }
		            else
		            {
		                tempCommentary.Add( new CommentaryText( this.text,
		                                                       "CommentaryB",
		                                                       "CommentarySubheadingB"));
		            }
            

				    if( inningTop)
				    {
				        teamBPitcherIndex +=1;
				    }
				    else
				    {
				        teamAPitcherIndex +=1;
				    }
					substitutePitcher = true;

		            PushPac(false);
		        }
		        else if( pLines[i].Contains("SUBSTITUTE PH-"))
		        {
				    // Checked after "SUBSTITUTE P -" and before plain "SUBSTITUTE"; all three
				    // contain "SUBSTITUTE", so this order decides which branch runs.
				    pLines[i] = pLines[i].Replace("SUBSTITUTE PH-", string.Empty);
				    pLines[i] = pLines[i].Trim();

		            text = "SUBSTITUTE PH- " + pLines[i];

				    if( inningTop == true)
				    {
		                tempCommentary.Add( new CommentaryText( this.text,
		                                                       "CommentaryT",
		                                                       "CommentarySubheadingT"));
		            }
		            else
		            {
		                tempCommentary.Add( new CommentaryText( this.text,
		                                                       "CommentaryB",
		                                                       "CommentarySubheadingB"));
		            }

		            
		            PushPac(false);
		        }
		        else if( pLines[i].Contains("SUBSTITUTE"))
		        {
		            // The trimmed text is kept whole; PushPac looks inside it for "SUBSTITUTE PR-
		            // " to rename a runner on base.
		            text = pLines[i].Trim();

				    if( inningTop == true)
				    {
		                tempCommentary.Add( new CommentaryText( this.text,
		                                                       "CommentaryT",
		                                                       "CommentarySubheadingT"));
		            }
		            else
		            {
		                tempCommentary.Add( new CommentaryText( this.text,
		                                                       "CommentaryB",
		                                                       "CommentarySubheadingB"));
		            }
		            
					PushPac(false);
				}
		        else
		        {
		            // A play line is fixed-width: column 0 is the outs, columns 2 to 4 the runner
		            // flags, 6 to 17 the batter, 18 to 21 the dice roll, 23 to 24 the split, 26 to
		            // 27 the pitches, 29 onward the play text, and from 60 the runner movement
		            // tokens.
		            CommentaryText thisCommentary = new CommentaryText();
				    if( inningTop == true)
				    {
		                thisCommentary.inning = "T" + currentInning;
		                thisCommentary.style = "CommentaryT";
		                thisCommentary.subheadingStyle = "CommentarySubheadingT";
		            }
		            else
		            {
		                thisCommentary.inning = "B" + currentInning;
		                thisCommentary.style = "CommentaryB";
		                thisCommentary.subheadingStyle = "CommentarySubheadingB";
		            }
		        
		            outs = pLines[i].Substring(0,1);

		            // A runner flag counts only when its column holds its own base digit ('1', '2'
		            // or '3'); any other character means that base is empty.
		            if( pLines[i][2] == '1')
		            {
		            	runnerOnFirstBase = true;
		            }
		            else
		            {
		            	runnerOnFirstBase = false;
		            }
		            if( pLines[i][3] == '2')
		            {
		            	runnerOnSecondBase = true;
		            }
		            else
		            {
		            	runnerOnSecondBase = false;
		            }
		            if( pLines[i][4] == '3')
		            {
		            	runnerOnThirdBase = true;
					}
		            else
		            {
		            	runnerOnThirdBase = false;
		            }
		        
		        
				    playersName = pLines[i].Substring( 6, 12);
				    playersName = playersName.Trim();
				    thisCommentary.batter = playersName;

				    diceRoll = pLines[i].Substring( 18, 4);

				    split = pLines[i].Substring( 23, 2);

				    thisCommentary.diceRoll = diceRoll + " " + split;

				    pitches = pLines[i].Substring( 26, 2);
		        
		        
				    // Lines shorter than 60 characters give everything from column 29 except the
				    // last character; longer lines give exactly columns 29 to 59. Example: a
				    // 50-character line gives Substring(29, 20).
				    if( pLines[i].Length < 60)
				    {
				        text = pLines[i].Substring( 29, pLines[i].Length - 30);
		            }
		            else
		            {
		                text = pLines[i].Substring( 29, 31);
				    }
		    
		            text = text.Trim();
		            thisCommentary.text = this.text;
		            

				    // Lines of 60 characters or fewer have no movement field. continue skips the
				    // rest, so such a play adds no commentary, no hit or error count and no
				    // GameEvent.
				    if( pLines[i].Length < 61)
				    {
					    continue;
				    }                
				    // Tokens are split on single spaces and empty ones are skipped. Each token has
				    // the form source-destination: "b-2 1-3" gives homeBaseMoveTo 2 and
				    // firstBaseMoveTo 3. Each token needs at least three characters.
				    string[] bits2 = pLines[i].Substring( 60, pLines[i].Length - 60).Split(' ');

				    string runners = string.Empty;
				    for( int j = 0; j < bits2.Length; j++)
				    {
				        if( bits2[j].Length == 0)
				        {
				            continue;
				        }

		                if( bits2[j][0] == 'b')
		                {
		                    // A batter who reaches base makes the line bold; Green, set earlier by
		                    // a runner who scored, is kept, giving BoldGreen.
		                    if( bits2[j][2] == '1')
		                    {
		                        this.homeBaseMoveTo = 1;
		                        runners += "b-1 ";
						        if( inningTop == true)
						        {
						            if (thisCommentary.style.Contains("Green") == true)
							            thisCommentary.style = "CommentaryTBoldGreen";
							        else
							            thisCommentary.style = "CommentaryTBold";
						        }
						        else
						        {
						            if (thisCommentary.style.Contains("Green") == true)
							            thisCommentary.style = "CommentaryBBoldGreen";
							        else
							            thisCommentary.style = "CommentaryBBold";
						        }
		                    }
		                    else if( bits2[j][2] == '2')
		                    {
		                        this.homeBaseMoveTo = 2;
		                        runners += "b-2 ";
						        if( inningTop == true)
						        {
						            if (thisCommentary.style.Contains("Green") == true)
							            thisCommentary.style = "CommentaryTBoldGreen";
							        else
							            thisCommentary.style = "CommentaryTBold";
						        }
						        else
						        {
						            if (thisCommentary.style.Contains("Green") == true)
							            thisCommentary.style = "CommentaryBBoldGreen";
							        else
							            thisCommentary.style = "CommentaryBBold";
						        }
		                        
		                    }
		                    else if( bits2[j][2] == '3')
		                    {
		                        this.homeBaseMoveTo = 3;
		                        runners += "b-3 ";
						        if( inningTop == true)
						        {
						            if (thisCommentary.style.Contains("Green") == true)
							            thisCommentary.style = "CommentaryTBoldGreen";
							        else
							            thisCommentary.style = "CommentaryTBold";
						        }
						        else
						        {
						            if (thisCommentary.style.Contains("Green") == true)
							            thisCommentary.style = "CommentaryBBoldGreen";
							        else
							            thisCommentary.style = "CommentaryBBold";
						        }
		                    }
		                    else if( bits2[j][2] == '0')
		                    {
		                        // Both '0' and 'o' at the destination mean the runner is out,
		                        // stored as 0.
		                        this.homeBaseMoveTo = 0;
		                        runners += "b-0 ";
		                    }
		                    else if( bits2[j][2] == 'o')
		                    {
		                        this.homeBaseMoveTo = 0;
		                        runners += "b-0 ";
		                    }else if( bits2[j][2] == 'H')
		                    {
		                        // A batter scoring is a homerun: the event sets the homerun board
		                        // flag and the line turns bold green regardless of earlier tokens.
		                        homeBaseMoveTo = 4;
		                        runners += "b-4 ";
						        this.homerun = true;
						        
						        if( inningTop == true)
						        {
						            thisCommentary.style = "CommentaryTBoldGreen";
						        }
						        else
						        {
						            thisCommentary.style = "CommentaryBBoldGreen";
						        }
						        
						        if(inningTop)
						        {
						            // Removing and re-adding the last entry adds one run to the
						            // current half inning. The empty catch covers an empty list
						            // (no marker read yet), while the total r1 or r2 still counts
						            // the run.
						            r1 += 1;
	                                try
						            {
                                        int tempIndex = this.scoreArray1.Count-1;
                                        int val = this.scoreArray1[tempIndex];
			      		                this.scoreArray1.RemoveAt(tempIndex);
			      		                this.scoreArray1.Add( val + 1);
			      			        }
			      			        catch {}
						        }
						        else
						        {
						            r2 += 1;
	                                try
						            {
						                int tempIndex = this.scoreArray2.Count-1;
								        int val = this.scoreArray2[tempIndex];
			      		                this.scoreArray2.RemoveAt(tempIndex);
			      		                this.scoreArray2.Add( val + 1);
			      		            }
			      		            catch {}
					            }
		                    }
						}
						else if( bits2[j][0] == '1')
		                {
	                        // Runner tokens check for "Bold", batter tokens check for "Green", so
	                        // a play where both the batter and a runner score ends BoldGreen in
	                        // either token order.
	                        if( bits2[j][2] == '2')
	                        {
			                    firstBaseMoveTo = 2;
		                        runners += "1-2 ";
					        }
							else if( bits2[j][2] == '3')
							{
			                    firstBaseMoveTo = 3;
		                        runners += "1-3 ";
					        }
							else if( bits2[j][2] == '0')
							{
			                    firstBaseMoveTo = 0;
		                        runners += "1-0 ";
					        }
		                    else if( bits2[j][2] == 'o')
		                    {
			                    firstBaseMoveTo = 0;
		                        runners += "1-0 ";
		                    }
		                    else if( bits2[j][2] == 'H')
		                    {
		                        firstBaseMoveTo = 4;
		                        runners += "1-4 ";

						        if( inningTop == true)
						        {
						            if (thisCommentary.style.Contains("Bold") == true)
							            thisCommentary.style = "CommentaryTBoldGreen";
							        else
							            thisCommentary.style = "CommentaryTGreen";
						        }
						        else
						        {
						            if (thisCommentary.style.Contains("Bold") == true)
							            thisCommentary.style = "CommentaryBBoldGreen";
							        else
							            thisCommentary.style = "CommentaryBGreen";
						        }

						        if(inningTop)
						        {
						            r1 += 1;
	                                try
						            {
						                int tempIndex = this.scoreArray1.Count-1;
							              int val = this.scoreArray1[tempIndex];
			      		              this.scoreArray1.RemoveAt(tempIndex);
			      		              this.scoreArray1.Add( val + 1);
						            }
						            catch {}
						        }
						        else
						        {
						            r2 += 1;
	                                try
						            {
						                int tempIndex = this.scoreArray2.Count-1;
								        int val = this.scoreArray2[tempIndex];
			      		                this.scoreArray2.RemoveAt(tempIndex);
			      		                this.scoreArray2.Add( val + 1);
			      		            }
			      		            catch {}
					            }
		                    }
						}
						else if( bits2[j][0] == '2')
		                {
	                        if( bits2[j][2] == '3')
	                        {
			                    secondBaseMoveTo = 3;
		                        runners += "2-3 ";
					        }
							else if( bits2[j][2] == '0')
							{
			                    secondBaseMoveTo = 0;
		                        runners += "2-0 ";
					        }
		                    else if( bits2[j][2] == 'o')
		                    {
			                    secondBaseMoveTo = 0;
		                        runners += "2-0 ";
		                    }
		                    else if( bits2[j][2] == 'H')
		                    {
		                        secondBaseMoveTo = 4;
		                        runners += "2-4 ";
						        if( inningTop == true)
						        {
						            if (thisCommentary.style.Contains("Bold") == true)
							            thisCommentary.style = "CommentaryTBoldGreen";
							        else
							            thisCommentary.style = "CommentaryTGreen";
						        }
						        else
						        {
						            if (thisCommentary.style.Contains("Bold") == true)
							            thisCommentary.style = "CommentaryBBoldGreen";
							        else
							            thisCommentary.style = "CommentaryBGreen";
						        }

						        if(inningTop)
						        {
						            r1 += 1;
					                int tempIndex = this.scoreArray1.Count-1;
					                int val = this.scoreArray1[tempIndex];
		      		                this.scoreArray1.RemoveAt(tempIndex);
		      		                this.scoreArray1.Add( val + 1);
		      		            }
						        else
						        {
						            r2 += 1;
	                                try
						            {
						                int tempIndex = this.scoreArray2.Count-1;
								        int val = this.scoreArray2[tempIndex];
			      		                this.scoreArray2.RemoveAt(tempIndex);
			      		                this.scoreArray2.Add( val + 1);
			      		            }
			      		            catch {}
					            }
		                    }
						}
						else if( bits2[j][0] == '3')
		                {
	                        if( bits2[j][2] == '0')
	                        {
			                    thirdBaseMoveTo = 0;
		                        runners += "3-0 ";
					        }
		                    else if( bits2[j][2] == 'o')
		                    {
			                    thirdBaseMoveTo = 0;
		                        runners += "3-0 ";
		                    }
		                    else if( bits2[j][2] == 'H')
		                    {
		                        thirdBaseMoveTo = 4;
		                        runners += "3-H ";
						        if( inningTop == true)
						        {
						            if (thisCommentary.style.Contains("Bold") == true)
							            thisCommentary.style = "CommentaryTBoldGreen";
							        else
							            thisCommentary.style = "CommentaryTGreen";
						        }
						        else
						        {
						            if (thisCommentary.style.Contains("Bold") == true)
							            thisCommentary.style = "CommentaryBBoldGreen";
							        else
							            thisCommentary.style = "CommentaryBGreen";
						        }

						        if(inningTop)
						        {
						            r1 += 1;
	                                try
						            {
						                int tempIndex = this.scoreArray1.Count-1;
							              int val = this.scoreArray1[tempIndex];
			      		              this.scoreArray1.RemoveAt(tempIndex);
			      		              this.scoreArray1.Add( val + 1);
						            }
						            catch {}
						        }
						        else
						        {
						            r2 += 1;
	                                try
						            {
						                int tempIndex = this.scoreArray2.Count-1;
								        int val = this.scoreArray2[tempIndex];
			      		                this.scoreArray2.RemoveAt(tempIndex);
			      		                this.scoreArray2.Add( val + 1);
			      		            }
			      		            catch {}
					            }
		                    }
						}
				    }
				    // The runners summary lists the tokens as parsed, for the commentary view.
				    thisCommentary.runners = runners;
				    tempCommentary.Add( thisCommentary);
				    

				    // Hits are found from the text: "Single", "Triple", "Home Run", or "Double"
				    // without "Double Play". The batting team is credited, team A in the top half.
				    if( this.text.Contains("Single") ||
					   (this.text.Contains("Double") && this.text.Contains("Double Play") == false) ||
					    this.text.Contains("Triple") ||
					    this.text.Contains("Home Run"))
					{
					    if(inningTop)
					        h1 += 1;
					    else
					        h2 += 1;
				    }

				    // An error is charged to the fielding team: in the top half team B fields, so
				    // e2 grows.
				    if( this.text.Contains("Error"))
				    {
					    if(inningTop)
					        e2 += 1;
					    else
					        e1 += 1;
				    } 

                    // Points at the commentary entry just added, which PushPac stores in the
                    // event.
                    commentaryIndex = tempCommentary.Count-1;

		            PushPac( false);
		        }
		        }
            }
        
            // Published only after the loop, so readers never see a half-built list.
            commentaryText = tempCommentary;
        
            // Copies the events into gameEvents; this must come after the loop, since every
            // playback method indexes gameEvents.
            PushPac( true);

            // Parsing ends paused with a fresh timer, so playback waits for togglePlay(true).
            lastPlayTime = Time.time;
            state = State.Paused;
	    }
	}

}



/// <summary>
/// false adds a row from the current text and style fields; true publishes the collected rows as
/// boxScoreText.
/// </summary>
void PushBox( bool finish)
{
    if( finish == true)
    {
        boxScoreText = boxTempArray;
    }
    else
    {
        boxTempArray.Add( new BoxScoreLine( text, style));
    }
}

/// <summary>
/// false snapshots the scratch fields into a new GameEvent and works out who stands on each base;
/// true copies the whole list into gameEvents.
/// </summary>
void PushPac( bool finish)
{
    if( finish == true)
    {
        gameEvents = new List<GameEvent>(pacTempArray);
    }
    else
    {
        GameEvent thisGameEvent = new GameEvent();
        
        // The score lists are copied, so later run increments do not change events already stored.
        thisGameEvent.scoreArray1 = new List<int>(scoreArray1);
        thisGameEvent.scoreArray2 = new List<int>(scoreArray2);
        thisGameEvent.inning = currentInning;
        thisGameEvent.inningTop = inningTop;
        thisGameEvent.text = text;
        thisGameEvent.teamAPitcherIndex = teamAPitcherIndex;
        thisGameEvent.teamBPitcherIndex = teamBPitcherIndex;
        thisGameEvent.substitutePitcher = substitutePitcher;
        thisGameEvent.playersName = playersName;
        thisGameEvent.diceRoll = diceRoll;
        thisGameEvent.split = split;
        thisGameEvent.pitches = pitches;
        thisGameEvent.r1 = r1;
        thisGameEvent.h1 = h1;
        thisGameEvent.e1 = e1;
        thisGameEvent.r2 = r2;
        thisGameEvent.h2 = h2;
        thisGameEvent.e2 = e2;
        thisGameEvent.outs = outs;
        thisGameEvent.isBold = isBold;
        thisGameEvent.runnerOnFirstBase = runnerOnFirstBase;
        thisGameEvent.runnerOnSecondBase = runnerOnSecondBase;
        thisGameEvent.runnerOnThirdBase = runnerOnThirdBase;
        thisGameEvent.homeBaseMoveTo = homeBaseMoveTo;
        thisGameEvent.firstBaseMoveTo = firstBaseMoveTo;
        thisGameEvent.secondBaseMoveTo = secondBaseMoveTo;
        thisGameEvent.thirdBaseMoveTo = thirdBaseMoveTo;
        thisGameEvent.commentaryIndex = commentaryIndex;
        thisGameEvent.homerun = homerun;
        
        // Runner names move on from the previous event's movement codes. Marker events, and the
        // first two events, get no names. Third is handled first, then second, then first, then
        // the batter, so a runner arriving on a base replaces a name copied there earlier. Codes
        // not matched leave the name unset.
        if( pacTempArray.Count > 1 && text.Contains("***") == false)
        {
            GameEvent prevPac = pacTempArray[pacTempArray.Count - 1];
            
            // third base player
            if( prevPac.thirdBaseMoveTo == 0)
            {
                thisGameEvent.thirdBasePlayerName = string.Empty;
            }
            else if( prevPac.thirdBaseMoveTo == 4)
            {
                thisGameEvent.thirdBasePlayerName = string.Empty;
            }
            else if( prevPac.thirdBaseMoveTo == -1)
            {
                thisGameEvent.thirdBasePlayerName = prevPac.thirdBasePlayerName;
            }
            
            
            // second base player
            if( prevPac.secondBaseMoveTo == 0)
            {
                thisGameEvent.secondBasePlayerName = string.Empty;
            }
            else if( prevPac.secondBaseMoveTo == 3)
            {
                // Example: previous event "2-3" moves its second-base name to third and clears
                // second.
                thisGameEvent.thirdBasePlayerName = prevPac.secondBasePlayerName;
                thisGameEvent.secondBasePlayerName = string.Empty;
            }
            else if( prevPac.secondBaseMoveTo == 4)
            {
                thisGameEvent.secondBasePlayerName = string.Empty;
            }
            else if( prevPac.secondBaseMoveTo == -1)
            {
                thisGameEvent.secondBasePlayerName = prevPac.secondBasePlayerName;
            }
            
            
            // first base player
            if( prevPac.firstBaseMoveTo == 0)
            {
                thisGameEvent.firstBasePlayerName = string.Empty;
            }
            else if( prevPac.firstBaseMoveTo == 2)
            {
                thisGameEvent.secondBasePlayerName = prevPac.firstBasePlayerName;
                thisGameEvent.firstBasePlayerName = string.Empty;
            }
            else if( prevPac.firstBaseMoveTo == 3)
            {
                thisGameEvent.thirdBasePlayerName = prevPac.firstBasePlayerName;
                thisGameEvent.firstBasePlayerName = string.Empty;
            }
            else if( prevPac.firstBaseMoveTo == 4)
            {
                thisGameEvent.firstBasePlayerName = string.Empty;
            }
            else if( prevPac.firstBaseMoveTo == -1)
            {
                thisGameEvent.firstBasePlayerName = prevPac.firstBasePlayerName;
            }
            
            
            // The previous batter's name goes to the base they reached. Example: "Lee" with
            // homeBaseMoveTo 1 appears on first in this event.
            if( prevPac.homeBaseMoveTo == 1)
            {
                thisGameEvent.firstBasePlayerName = prevPac.playersName;
            }
            else if( prevPac.homeBaseMoveTo == 2)
            {
                thisGameEvent.secondBasePlayerName = prevPac.playersName;
            }
            else if( prevPac.homeBaseMoveTo == 3)
            {
                thisGameEvent.thirdBasePlayerName = prevPac.playersName;
            }
        }


        // A pinch runner takes the first occupied base found in the order first, second, third.
        // A base holding null or an empty string is passed over.
        if( text.Contains( "SUBSTITUTE PR- "))
        {
            // The new name is the text after the marker. It replaces only a base that already
            // holds a runner; with all bases empty nothing changes.
            string newName = text.Replace( "SUBSTITUTE PR- ", string.Empty);
            
            if( !string.IsNullOrEmpty( thisGameEvent.firstBasePlayerName))
            {
            	if (thisGameEvent.firstBasePlayerName.Length > 0)
            		thisGameEvent.firstBasePlayerName = newName;
            }
            else if( !string.IsNullOrEmpty( thisGameEvent.secondBasePlayerName))
            {
            	if (thisGameEvent.secondBasePlayerName.Length > 0)
            		thisGameEvent.secondBasePlayerName = newName;
            }
            else if( !string.IsNullOrEmpty( thisGameEvent.thirdBasePlayerName))
            {
            	if (thisGameEvent.thirdBasePlayerName.Length > 0)
            		thisGameEvent.thirdBasePlayerName = newName;
            }
        }
        
        // Stored in parse order; the next call reads it back as prevPac.
        pacTempArray.Add( thisGameEvent);
    }
}

/// <summary>
/// Reuses the first inactive pool object, activating it together with its children and placing it;
/// returns null when the whole pool is in use.
/// </summary>
GameObject Spawn( Vector3 pos, Quaternion rot)
{
    foreach( GameObject go in playerCache)
    {
        if( go.activeSelf == false)
        {
            go.SetActiveRecursively( true);
            go.transform.position = pos;
            go.transform.rotation = rot;
            return go;
        }
    }
    
    return null;
}


/// <summary>
/// Deactivating returns the object to the pool for Spawn.
/// </summary>
void Remove( GameObject go)
{
    go.SetActive( false);
}

/// <summary>
/// Plays one event. The step moves runners at once, removes those who are out after
/// playbackDelay/100, moves the batter, updates the commentary after a further playbackDelay/2, and
/// removes an out batter after playbackDelay/4 more. With a delay of 5 that is 0.05, 2.55 and 3.8
/// seconds.
/// </summary>
IEnumerator UpdatePlayback()
{
    currentGameEventIndex += 1;
    // Past the last event the index is held on the last event and the state becomes End, so Update
    // starts no further steps.
    if( currentGameEventIndex >= gameEvents.Count)
    {
        currentGameEventIndex = gameEvents.Count - 1;
        state = State.End;
        yield return true;
    }
    
    
    // The pitcher first appears with the first event that has a batter.
    if( this.pitcherPlayer.activeSelf == false && gameEvents[currentGameEventIndex].playersName != string.Empty)
    {
        pitcherPlayer.SetActive( true);
    }
    // In the top half team B fields, so the name comes from teamBPitchers at the event's index.
    if( gameEvents[currentGameEventIndex].inningTop)
    {
        pitcherPlayer.name = teamBPitchers[gameEvents[currentGameEventIndex].teamBPitcherIndex];
    }
    else
    {
        pitcherPlayer.name = teamAPitchers[gameEvents[currentGameEventIndex].teamAPitcherIndex];
    }

    
    lastPlayTime = Time.time;
   
   if( gameEvents[currentGameEventIndex].text == string.Empty)
   {
        // Empty-text events are skipped quickly: with delayMax 10 and playbackDelay 5, Time.time
        // minus lastPlayTime is already 10, more than 5, on the next frame.
        lastPlayTime = Time.time - delayMax;
   }
   if( gameEvents[currentGameEventIndex].text.Contains("***"))
   {
       // Every marker except the top of the first adds half a delay: with playbackDelay 5 the next
       // step waits 7.5 seconds.
       if( !(gameEvents[currentGameEventIndex].inning == 1 && gameEvents[currentGameEventIndex].inningTop))
       {
           lastPlayTime = Time.time + playbackDelay*0.5f;
       }
   }
    
    // remove all players
    foreach( GameObject go in playerCache)
    {
        // The field is cleared on every step and rebuilt from the event's base names.
        if( go.activeSelf)
        {
            Remove( go);
        }
    }
    
    
    // first base player
    GameObject firstPlayer = null;
    if( gameEvents[currentGameEventIndex].firstBasePlayerName != null &&
        gameEvents[currentGameEventIndex].firstBasePlayerName.Length > 1)
    {
        firstPlayer = Spawn( plates[0].position,       Quaternion.identity);
        firstPlayer.name = gameEvents[currentGameEventIndex].firstBasePlayerName;
        if( gameEvents[currentGameEventIndex].firstBaseMoveTo == 2)
        {
            firstPlayer.SendMessage( "MoveTo", new PlayerMovement(
                    new Vector3[]{ plates[1].position},
                    playbackDelay/5f));
        }
        else if( gameEvents[currentGameEventIndex].firstBaseMoveTo == 3)
        {
            firstPlayer.SendMessage( "MoveTo", new PlayerMovement(
                    new Vector3[]{ plates[1].position, plates[2].position},
                    playbackDelay/5f));
        }
        else if( gameEvents[currentGameEventIndex].firstBaseMoveTo == 4)
        {
            firstPlayer.SendMessage( "MoveTo", new PlayerMovement(
                    new Vector3[]{ plates[1].position, plates[2].position, plates[3].position},
                    playbackDelay/5f));
        }


    }
    
    // second base player
     GameObject secondPlayer = null;
     if( gameEvents[currentGameEventIndex].secondBasePlayerName != null &&
        gameEvents[currentGameEventIndex].secondBasePlayerName.Length > 1)
    {
        secondPlayer = Spawn( plates[1].position,   Quaternion.identity);
        secondPlayer.name = gameEvents[currentGameEventIndex].secondBasePlayerName;
        if( gameEvents[currentGameEventIndex].secondBaseMoveTo == 3)
        {
            secondPlayer.SendMessage( "MoveTo", new PlayerMovement(
                    new Vector3[]{ plates[2].position},
                    playbackDelay/5f));
        }
        else if( gameEvents[currentGameEventIndex].secondBaseMoveTo == 4)
        {
            secondPlayer.SendMessage( "MoveTo", new PlayerMovement(
                    new Vector3[]{ plates[2].position, plates[3].position},
                    playbackDelay/5f));
        }
    }
    
    
    // third base player
    GameObject thridPlayer = null;
    if( gameEvents[currentGameEventIndex].thirdBasePlayerName != null &&
        gameEvents[currentGameEventIndex].thirdBasePlayerName.Length > 1)
    {
        thridPlayer = Spawn( plates[2].position,    Quaternion.identity);
        thridPlayer.name = gameEvents[currentGameEventIndex].thirdBasePlayerName;
        if( gameEvents[currentGameEventIndex].thirdBaseMoveTo == 4)
        {
            thridPlayer.SendMessage( "MoveTo", new PlayerMovement(
                    new Vector3[]{ plates[3].position},
                    playbackDelay/5f));
        }
    }
    


    // Waits playbackDelay/100 before outs are handled and the batter appears.
    yield return new WaitForSeconds( playbackDelay/100f);



    
    // if first base player move before the starting player
   if( gameEvents[currentGameEventIndex].firstBaseMoveTo == 0)
   {
        // Runners whose code is 0 were out on this play and are taken off after the short wait.
        if( firstPlayer != null)
        {
            Remove( firstPlayer);
        }
    }
    if( gameEvents[currentGameEventIndex].secondBaseMoveTo == 0)
   {
        if( secondPlayer != null)
        {
            Remove( secondPlayer);
        }
    }
    if( gameEvents[currentGameEventIndex].thirdBaseMoveTo == 0)
   {
        if( thridPlayer != null)
        {
            Remove( thridPlayer);
        }
    }
    
    
    
    
    
    
    // starting player
    GameObject homePlayer = null;
    // Marker and substitution events have no batter name, so no batter is spawned for them.
    if( gameEvents[currentGameEventIndex].playersName != string.Empty)
    {
        homePlayer = Spawn( plates[ 3].position, Quaternion.identity);
        homePlayer.name = gameEvents[currentGameEventIndex].playersName;
        if( gameEvents[currentGameEventIndex].homeBaseMoveTo == 1)
        {
            homePlayer.SendMessage( "MoveTo", new PlayerMovement(
                    new Vector3[]{ plates[0].position},
                    playbackDelay/5f));
        }
        else if( gameEvents[currentGameEventIndex].homeBaseMoveTo == 2)
        {
            homePlayer.SendMessage( "MoveTo", new PlayerMovement(
                    new Vector3[]{ plates[0].position, plates[1].position},
                    playbackDelay/5f));
        }
        else if( gameEvents[currentGameEventIndex].homeBaseMoveTo == 3)
        {
            homePlayer.SendMessage( "MoveTo", new PlayerMovement(
                    new Vector3[]{ plates[0].position, plates[1].position, plates[2].position},
                    playbackDelay/5f));
        }
        else if( gameEvents[currentGameEventIndex].homeBaseMoveTo == 4)
        {
            homePlayer.SendMessage( "MoveTo", new PlayerMovement(
                    new Vector3[]{ plates[0].position, plates[1].position, plates[2].position, plates[3].position},
                    playbackDelay/5f));
        }
    }
    
    
    // The commentary catches up here, which InGameDisplay uses to swap in the full play text.
    yield return new WaitForSeconds( playbackDelay/2f);
    commentaryGameEventIndex = currentGameEventIndex;


    yield return new WaitForSeconds( playbackDelay/4f);
    
    // An out batter stays visible until the end of the step and is then removed.
    if( gameEvents[currentGameEventIndex].homeBaseMoveTo == 0)
    {
        if( homePlayer)
        {
            Remove( homePlayer);
        }
    }
}



IEnumerator JumpToInning( int inningNumber, bool isTop)
{
    // Pausing first stops Update from starting playback steps during the search.
    state = State.Paused;

    for( int i = 0; i < gameEvents.Count; i++)
    {
	    // One event is advanced per frame until the first marker matching the inning and half,
	    // where it stops paused; with no match it finishes on the last event in State.End.
	    yield return null;
        
        // Each pass stops any running step, so no spawned runners keep moving toward the old
        // event.
        StopCoroutine("UpdatePlayback");
        currentGameEventIndex = i;
        commentaryGameEventIndex = i;
        
        if( gameEvents[i].text.Contains( "***") && isTop == gameEvents[i].inningTop && inningNumber == gameEvents[i].inning)
        {
            yield break;
        }
    } 
    
    state = State.End;
}


/// <summary>
/// Same search as JumpToInning, but done at once. With no matching marker it lands on the last
/// event. It then sets the recording span and sends StartNewRecording to this GameObject's
/// components.
/// </summary>
void RecordOneInning( int inningNumber, bool isTop, bool isRecordHalfInning)
{
    for( int i = 0; i < gameEvents.Count; i++)
    {
        StopCoroutine("UpdatePlayback");
        currentGameEventIndex = i;
        commentaryGameEventIndex = i;
        
        if( gameEvents[i].text.Contains( "***") && isTop == gameEvents[i].inningTop && inningNumber == gameEvents[i].inning)
        {
            break;
        }
    }
    

    // Update reads these three fields every frame in RecordOneInning to decide when to send
    // ConvertToJPG and switch to End.
    recordHalfInning = isRecordHalfInning;
    recordingInning = inningNumber;
    recordingTop = isTop;
    // RecordOneInning is a playing state, so Update's timer advances events from here.
    state = State.RecordOneInning;
    SendMessage( "StartNewRecording");
}



}
}
