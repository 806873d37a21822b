/*
 * Turns Space-bar presses into typed digits and checks them against a random three-digit code.
 * Each release is classed short or long by hold time and kept in a rolling window of the last five
 * presses. That window is matched against five configured patterns to produce digits 1 to 5. A
 * matching code resets the plane and adds 100 points, while the plane reaching its end resets the
 * score to zero and draws a new code.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;


public class GameManager : MonoBehaviour
{
	public enum Press
	{
		NOT_DEFINED,
		SHORT,
		LONG,
	}


    public Image imgSpace;
    public float timeWhenStartedDown;
    /// <summary>
    /// Hold time in seconds that separates the two press types; a release 0.2 s after pressing
    /// gives SHORT, while 0.5 s gives LONG.
    /// </summary>
    public float threshold = .3f;
    /// <summary>
    /// Starts at float.MaxValue so the three-second idle reset cannot fire before the first
    /// release.
    /// </summary>
    public float timeLastKeyUp = float.MaxValue;

    public AudioSource source;
    public AudioClip win;
    public AudioClip lose;
    public AudioClip spawn;
    public AudioClip shortSound;
    public AudioClip longSound;

    /// <summary>
    /// Holds up to five presses; each pattern list below needs at least five entries because
    /// IsEqualThis reads indices 0 to 4.
    /// </summary>
    public List<Press> lastPresses;
    public List<Press> pressesFor1;
    public List<Press> pressesFor2;
    public List<Press> pressesFor3;
    public List<Press> pressesFor4;
    public List<Press> pressesFor5;

    public Text bufferScreen;

    public Transform startPoint1;
    public Transform endPoint1;
    public GameObject plane1;

    public string currentCode;
    public TextMesh codeLabel;

    public int score;
    public Text scoreLabel;



	void Start () 
    {
        bufferScreen.text = string.Empty;
        GenerateNewCode();
	}

	void Update () 
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            Application.Quit();
        }

        // After three seconds without a release, partial presses and typed digits are discarded.
        if (Time.timeSinceLevelLoad - timeLastKeyUp > 3f)
        {
            lastPresses.Clear();
            bufferScreen.text = string.Empty;
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            imgSpace.color = Color.green;
            timeWhenStartedDown = Time.timeSinceLevelLoad;
        }

        if (Input.GetKeyUp(KeyCode.Space))
        {
            timeLastKeyUp = Time.timeSinceLevelLoad;

            imgSpace.color = Color.white;

            if (Time.timeSinceLevelLoad - timeWhenStartedDown < threshold)
            {
                ShortPress();
            }
            else
            {
                LongPress();
            }

            timeWhenStartedDown = float.MaxValue;
        }
	}

    void LongPress()
    {
        Debug.Log("LongPress");
        AddPress(Press.LONG);
        source.PlayOneShot(longSound);
    }

    void ShortPress()
    {
        Debug.Log("ShortPress");
        AddPress(Press.SHORT);
        source.PlayOneShot(shortSound);
    }

    void AddPress(Press press)
    {
        // When the window is full, the oldest press is shifted out and the new one written last,
        // so each further press re-checks the latest five.
        if (lastPresses.Count >= 5)
        {
            for (int i = 0; i < lastPresses.Count - 1; i++)
            {
                lastPresses[i] = lastPresses[i + 1];
            }

            lastPresses[lastPresses.Count - 1] = press;

            Debug.Log("Evaluate Presses");
            EvaluatePresses();
        }
        else if (lastPresses.Count == 4)
        {
            lastPresses.Add(press);
            Debug.Log("Evaluate Presses");
            EvaluatePresses();
        }
        else if (lastPresses.Count <= 3)
        {
            lastPresses.Add(press);
        }
    }

    /// <summary>
    /// Patterns are tried in order 1 to 5 and only the first match is written; with no match the
    /// window keeps sliding.
    /// </summary>
    void EvaluatePresses()
    {
        if (IsEqualThis(pressesFor1))
        {
            Write("1");
        }
        else if(IsEqualThis(pressesFor2))
        {
            Write("2");
        }
        else if (IsEqualThis(pressesFor3))
        {
            Write("3");
        }
        else if (IsEqualThis(pressesFor4))
        {
            Write("4");
        }
        else if (IsEqualThis(pressesFor5))
        {
            Write("5");
        }
    }

    bool IsEqualThis(List<Press> pressesForX)
    {
        if (lastPresses[0] == pressesForX[0] &&
            lastPresses[1] == pressesForX[1] &&
            lastPresses[2] == pressesForX[2] &&
            lastPresses[3] == pressesForX[3] &&
            lastPresses[4] == pressesForX[4])
        {
            return true;
        }

        return false;
    }

    void Write(string character)
    {
        Debug.Log("WRITE " + character);

        // Clearing the window means the next digit needs five fresh presses.
        lastPresses.Clear();

        bufferScreen.text += character;
        // The buffer is judged at three digits, the length of every generated code, and emptied
        // whether or not it matched; with code "253", typing 2, 5, 3 saves the plane.
        if (bufferScreen.text.Length >= 3)
        {
            if (bufferScreen.text == currentCode)
            {
                SaveCurrentPlane();
            }

            bufferScreen.text = string.Empty;
        }
    }

    public void PlaneIsDead(PlaneBehaviour _plane)
    {
        GenerateNewCode();
        ResetPlane();

        score = 0;
        scoreLabel.text = score.ToString();

        source.PlayOneShot(lose);
    }

    /// <summary>
    /// Rewinding currentTime and clearing isDead lets PlaneBehaviour resume flying from the start.
    /// </summary>
    void ResetPlane()
    {
        plane1.transform.position = startPoint1.position;
        plane1.GetComponent<PlaneBehaviour>().currentTime = 0f;
        plane1.GetComponent<PlaneBehaviour>().isDead = false;

        source.PlayOneShot(spawn);
    }

    void SaveCurrentPlane()
    {
        Debug.Log("SaveCurrentPlane");

        ResetPlane();
        score += 100;
        scoreLabel.text = score.ToString();
        GenerateNewCode();

        source.PlayOneShot(win);
    }

    void GenerateNewCode()
    {
        currentCode = RandomLetter() + RandomLetter() + RandomLetter();
        codeLabel.text = currentCode;
    }

    string RandomLetter()
    {
        // The integer overload excludes 125, so 0 to 124 splits into five bands of 25 and each
        // digit has a one-in-five chance; 60 gives "3".
        int randomInt = Random.Range(0, 125);
        if (randomInt < 25)
        {
            return "1";
        }
        else if (randomInt < 50)
        {
            return "2";
        }
        else if (randomInt < 75)
        {
            return "3";
        }
        else if (randomInt < 100)
        {
            return "4";
        }

        return "5";
    }
}
