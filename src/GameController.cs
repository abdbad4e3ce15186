/*
 * Runs a board game on 17 tiles in five columns of 3, 4, 3, 4 and 3 tiles, where the player and a
 * minimax-driven computer each move a counter to a neighbouring empty tile or place one of four
 * blocks. A side loses when its counter is boxed in and it has no blocks left. Board state lives
 * in boardCounters as strings, and RenderBoard mirrors it onto the tiles and caches the player's
 * counter position for GetInteractable and Click. A tile click runs Click, which starts
 * ComputerMove, and computerMoving shuts out input until that turn ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GameController : MonoBehaviour
{
    public GameObject Win;
    public GameObject Lose;

    public List<GameObject> InstructionsGameObject;
    /// <summary>
    /// One flag per instruction object, set once that hint has been hidden for good.
    /// </summary>
    public List<bool> done;
    /// <summary>
    /// Blocks left for each side; GetNestedBoard sets both to 4.
    /// </summary>
    private int playerBlocks;
    private int computerBlocks;
    /// <summary>
    /// Every Minimax call writes this as [kind, x, y, score], where kind 1 is a counter move and
    /// kind 2 a block; the root call finishes last, so after a search it holds the computer's
    /// chosen move.
    /// </summary>
    private List<int> globalMinimaxBestmove;
    public int depthSearch = 5;
    /// <summary>
    /// With these defaults Minimax trims take * 2 = 4 plies while the computer has moved at most
    /// forTake / 2 = 3 times (integer division), and 2 plies up to 7 moves.
    /// </summary>
    public int forTake = 7;
    public int take = 2;
    public int maxDepth;
    /// <summary>
    /// Counter moves left before a block must be placed: starts at 4, drops by one per counter
    /// move, and becomes -1 after a first block, which lifts the requirement and shortens the info
    /// text.
    /// </summary>
    private int playerGoesBeforePlacing;
    private int computerGoesBeforePlacing;
    /// <summary>
    /// Finished computer turns; drives the hint sequence, the scripted opening move and the search
    /// depth.
    /// </summary>
    private int computermoves = 0;
    /// <summary>
    /// True in Counter Move mode, false in Block Place mode; only SwitchMode flips it.
    /// </summary>
    private bool move;
    /// <summary>
    /// Set when Update forces a mode change, so Click switches back after the player's next action.
    /// </summary>
    private bool hadSwitchMode = false;
    public bool endGame = false;
    public GameObject MustChange;
    public Image Mist;
    /// <summary>
    /// True during the computer's turn; Click ignores input and GetInteractable disables every
    /// tile.
    /// </summary>
    private bool computerMoving = false;

    public List<Color> PlayerColours;
    public List<Color> ComputerColours;
    public TMP_Dropdown colourScheme;

    public TextMeshProUGUI ErrorToChange;
    public TextMeshProUGUI computerThinking;
    public GameObject computerThinkingStuff;
    public TMP_Dropdown Difficulty;
    public AudioSource SurroundedLoop;
    public Sprite Counter;
    public Sprite Block;
    public Color PlayerColor;
    public Color ComputerColor;
    public TextMeshProUGUI buttonTextIn;
    public TextMeshProUGUI buttonTextOut;

    public List<GameObject> placeReferences;
    public List<Color> PlaceStartColor;
    /// <summary>
    /// Cells by column, each holding an empty string or one of PlayerCounter, ComputerCounter,
    /// PlayerBlock and ComputerBlock.
    /// </summary>
    public List<List<string>> boardCounters;
    public List<List<GameObject>> nestedPlaceReferences;

    public TextMeshProUGUI ComputerInfo;
    public TextMeshProUGUI PlayerInfo;

    /// <summary>
    /// Player counter position cached by RenderBoard and read by GetInteractable and Click.
    /// </summary>
    private int playerCounterX;
    private int playerCounterY;

    /// <summary>
    /// Mode names for the two button labels, swapped by SwitchMode.
    /// </summary>
    string notFormattedIn;
    string notFormattedOut;

    /// <summary>
    /// Resets the whole game; OnEnable also calls it, so re-enabling the object starts a new game.
    /// </summary>
    private void Start()
    {
        notFormattedIn = "Counter Move";
        notFormattedOut = "Block Place";
        buttonTextIn.text = "You are in Counter Move mode";
        buttonTextOut.text = "Change to Block Place mode";

        endGame = false;

        hadSwitchMode = false;
        Win.SetActive(false);
        Lose.SetActive(false);

        // Tile colours are captured only when the list doesn't already hold 17, which keeps the
        // first capture rather than colours that Click has since greyed.
        if (PlaceStartColor.Count != 17)
        {
            GetColors();
        }

        GetNestedBoard();

        computerMoving = false;
        move = true;

        // The dropdown maps 0, 1 and anything higher to search depths 2, 5 and 7.
        if (Difficulty.value == 0)
        {
            depthSearch = 2;
        }
        else if (Difficulty.value == 1)
        {
            depthSearch = 5;
        }
        else
        {
            depthSearch = 7;
        }

        // The same dropdown index picks both sides' colours, so both lists need an entry for every
        // option.
        PlayerColor = PlayerColours[colourScheme.value];
        ComputerColor = ComputerColours[colourScheme.value];

        RenderBoard();
        RenderBoard();//Fix for potential changed coloured bug

        // The hints run only until the key is set, and OnApplicationQuit deletes the key so hints
        // return on the next launch.
        if (!PlayerPrefs.HasKey("hasInstructionsRead"))
        {
            StartCoroutine(Instructions(0.5f));
        }
    }

    private void OnApplicationQuit()
    {
        print("Bye");
        PlayerPrefs.DeleteKey("hasInstructionsRead");
    }

    /// <summary>
    /// Shows each hint until its condition holds, visiting one hint per frame because the yield
    /// sits inside the inner loop, then marks the instructions as read.
    /// </summary>
    private IEnumerator Instructions(float time)
    {
        done.Clear();
        for (int a = 0; a < InstructionsGameObject.Count; a++)
        {
            done.Add(false);
        }

        while (done.Contains(false))
        {
            for (int b = 0; b < InstructionsGameObject.Count; b++)
            {
                if (!done[b])
                {
                    MiniInstruction(InstructionsGameObject[b], b);
                }
                yield return null;
            }
        }

        yield return null;
        PlayerPrefs.SetInt("hasInstructionsRead", 1);
    }

    private void MiniInstruction(GameObject _gameObject, int index)
    {
        bool condition = false;

        switch (index)
        {
            case 0:
                // Hints 0 and 1 clear after the first computer move, hint 2 after the second, and
                // hint 3 after the third or once the player is in block mode.
                condition = computermoves >= 1;
                break;
            case 1:
                condition = computermoves >= 1;
                break;
            case 2:
                condition = computermoves >= 2;
                break;
            case 3:
                condition = (computermoves >= 3 || !move);
                break;
        }

        if (condition)
        {
            _gameObject.SetActive(false);
            done[index] = true;
        }
        else
        {
            // Hints 2 and 3 stay hidden until the computer has moved once and twice, so the hints
            // appear in order.
            if (index == 2 && computermoves == 0)
            {
                return;
            }
            if (index == 3 && computermoves < 2)
            {
                return;
            }
            _gameObject.SetActive(true);
        }
    }

    private void OnEnable()
    {
        Start();
    }

    public IEnumerator ShowTime(float time, GameObject _object)
    {
        _object.SetActive(true);
        yield return new WaitForSeconds(time);
        _object.SetActive(false);
    }

    /// <summary>
    /// Each check forces a mode change when the current mode has no legal action, but never during
    /// the computer's turn or after the game ends.
    /// </summary>
    private void Update()
    {
        UpdateInfo();
        if (!computerMoving && !endGame)
        {
            // Block mode with no blocks left goes back to counter moves.
            if (!move && playerBlocks == 0)
            {
                ErrorToChange.text = "You've run out of blocks";
                StartCoroutine(ShowTime(1.3f, MustChange));
                SwitchMode();
                hadSwitchMode = true;
            }

            // Once the goes before placing reach 0, the player has to place a block.
            if (move && playerGoesBeforePlacing == 0)
            {
                ErrorToChange.text = "You must now place a block";
                StartCoroutine(ShowTime(1.3f, MustChange));
                SwitchMode();
                hadSwitchMode = true;
            }

            // A boxed-in counter can't move, so the player has to place a block.
            if (move && IsSurrounded("PlayerCounter", boardCounters))
            {
                ErrorToChange.text = "You can't move your counter";
                StartCoroutine(ShowTime(1.3f, MustChange));
                SwitchMode();
                hadSwitchMode = true;
            }
        }
    }

    /// <summary>
    /// Keeps computerMoving true so every tile stays disabled, then fades in the Mist overlay for
    /// time seconds before showing the result panel.
    /// </summary>
    public IEnumerator ShowResultTimed(GameObject ToShow, float time)
    {
        computerMoving = true;
        RenderBoard();
        GetInteractable();
        UpdateInfo();

        yield return null;
        Mist.gameObject.SetActive(true);

        float startTime = Time.time;

        while (Time.time <= time + startTime)
        {
            // Alpha is (elapsed - 1) / time, so it stays at or below zero for the first second;
            // with time 2 it reaches 0.5 when the loop ends.
            Mist.color = new Color(Mist.color.r, Mist.color.g, Mist.color.b, (Time.time - (startTime + 1)) / time);
            yield return null;
        }

        Mist.gameObject.SetActive(false);
        ToShow.SetActive(true);
    }

    /// <summary>
    /// Swaps the two stored mode names and rewrites both labels: starting from Counter Move, the
    /// labels become "You are in Block Place mode" and "Change to Counter Move mode".
    /// </summary>
    public void SwitchMode()
    {
        move = !move;
        string inputValue = "You are in " + notFormattedOut + " mode";
        string newModeName = notFormattedOut;
        buttonTextOut.text = "Change to " + notFormattedIn + " mode";
        notFormattedOut = notFormattedIn;
        buttonTextIn.text = inputValue;
        notFormattedIn = newModeName;
        GetInteractable();
    }

    /// <summary>
    /// Adjacency on the staggered board, where columns 1 and 3 hold four tiles and the others
    /// three. From (0,1) the neighbours are (0,0), (0,2), (1,1) and (1,2); from (1,1) they are
    /// (1,0), (1,2), (0,0), (0,1), (2,0) and (2,1).
    /// </summary>
    public bool NextTo(int toX, int toY, int startX, int startY)
    {
        if (Mathf.Abs(startX - toX) > 1 || Mathf.Abs(startY - toY) > 1)
        {
            return false;
        }

        // From a four-tile column, a neighbour in the next column can't have a larger y.
        if (startX == 1 || startX == 3)
        {
            if (Mathf.Abs(startX - toX) == 1)
            {
                if (startY < toY)
                {
                    return false;
                }
            }
        }

        // From a three-tile column, a neighbour in the next column can't have a smaller y.
        if (startX != 1)
        {
            if (startX != 3)
            {
                if (Mathf.Abs(startX - toX) == 1)
                {
                    if (startY > toY)
                    {
                        return false;
                    }
                }
            }
        }

        // The start tile itself counts as next to itself; every caller also requires an empty
        // tile, and the counter's own tile is never empty.
        return true;
    }

    /// <summary>
    /// Enables the tiles the player may click in the current mode and sets the loop's pitch from
    /// how many empty tiles border the player's counter.
    /// </summary>
    public void GetInteractable()
    {
        Vector2Int playerCounter = FindCounter("PlayerCounter", boardCounters);
        int totalPlayerAccessable = 0;

        for (int x = 0; x < 5; x++)
        {
            for (int y = 0; y < boardCounters[x].Count; y++)
            {
                // Block mode allows any empty tile, while counter mode allows only empty tiles
                // next to the cached counter position.
                if (boardCounters[x][y] == string.Empty && (!move || NextTo(x, y, playerCounterX, playerCounterY)) && !computerMoving)
                {
                    nestedPlaceReferences[x][y].GetComponent<Button>().interactable = true;
                }
                else
                {
                    nestedPlaceReferences[x][y].GetComponent<Button>().interactable = false;
                }

                if (NextTo(x, y, playerCounter.x, playerCounter.y) && boardCounters[x][y] == string.Empty)
                {
                    totalPlayerAccessable += 1;
                }
            }
        }
        // Six open neighbours give pitch 0.8, four give about 1.09 and none give about 1.66, so
        // the sound rises as the player gets boxed in.
        SurroundedLoop.pitch = (6 - totalPlayerAccessable) / 7f + 0.8f;
    }

    /// <summary>
    /// Maps a flat tile index to its column: 0-2, 3-6, 7-9, 10-13 and 14-16 give columns 0 to 4, so
    /// space 11 is in column 3.
    /// </summary>
    public int Getx(int space)
    {
        if (space < 3)
        {
            return 0;
        }

        if (space < 7)
        {
            return 1;
        }

        if (space < 10)
        {
            return 2;
        }

        if (space < 14)
        {
            return 3;
        }

        return 4;
    }

    /// <summary>
    /// First flat index of each column; the row is space minus this, so space 11 gives 11 - 10 = 1.
    /// </summary>
    public int GetValueOfX(int x)
    {
        if (x == 0)
        {
            return 0;
        }

        if (x == 1)
        {
            return 3;
        }

        if (x == 2)
        {
            return 7;
        }

        if (x == 3)
        {
            return 10;
        }

        return 14;
    }

    /// <summary>
    /// Returns the first match in column order, or (-1, -1) when the counter isn't on the board.
    /// </summary>
    public Vector2Int FindCounter(string counter, List<List<string>> board)
    {
        for (int x = 0; x < 5; x++)
        {
            for (int y = 0; y < board[x].Count; y++)
            {
                if (board[x][y] == counter)
                {
                    return new Vector2Int(x, y);
                }
            }
        }
        return new Vector2Int(-1, -1);
    }

    /// <summary>
    /// True when no empty tile borders the counter; blocks and the other counter both count as
    /// walls.
    /// </summary>
    public bool IsSurrounded(string sideCounter, List<List<string>> board)
    {
        Vector2Int counter = FindCounter(sideCounter, board);

        for (int x = 0; x < 5; x++)
        {
            for (int y = 0; y < board[x].Count; y++)
            {
                if (board[x][y] == string.Empty)
                {
                    if (NextTo(x, y, counter.x, counter.y))
                    {
                        return false;
                    }
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Resets the counts and rebuilds both nested lists, filling each column top-down from the flat
    /// tile list so (x, y) matches Getx and GetValueOfX.
    /// </summary>
    public void GetNestedBoard()
    {
        playerBlocks = 4;
        computerBlocks = 4;
        computermoves = 0;

        playerGoesBeforePlacing = 4;
        computerGoesBeforePlacing = 4;

        computerMoving = false;

        nestedPlaceReferences = new List<List<GameObject>>();
        boardCounters = new List<List<string>>();

        for (int listIndex = 0; listIndex < 5; listIndex++)
        {
            nestedPlaceReferences.Add(new List<GameObject>());
            boardCounters.Add(new List<string>());
        }

        for (int space = 0; space < 17; space++)
        {
            boardCounters[Getx(space)].Add(string.Empty);
            nestedPlaceReferences[Getx(space)].Add(placeReferences[space]);
        }

        // Both counters start in the second row of the outer columns.
        boardCounters[0][1] = "PlayerCounter";
        boardCounters[4][1] = "ComputerCounter";

        PrintBoard();
        RenderBoard();
    }

    public void PrintBoard()
    {
        foreach (List<string> column in boardCounters)
        {
            // Columns of four tiles also print their fourth cell.
            print(column[0] + "," + column[1] + "," + column[2] + (column.Count > 3 ? "," + column[3] : string.Empty));
        }
    }

    public void GetColors()
    {
        PlaceStartColor.Clear();

        foreach (GameObject placeReference in placeReferences)
        {
            PlaceStartColor.Add(placeReference.GetComponent<Image>().color);
        }
    }

    /// <summary>
    /// Restores every tile's starting colour and interactability from PlaceStartColor, which must
    /// be parallel to placeReferences.
    /// </summary>
    public void ResetBoardUI()
    {
        int index = 0;
        foreach (GameObject placeReference in placeReferences)
        {
            placeReference.GetComponent<Button>().interactable = true;
            placeReference.GetComponent<Image>().color = PlaceStartColor[index];
            index += 1;
        }

        Win.SetActive(false);
        Lose.SetActive(false);
    }

    /// <summary>
    /// A count of 1 keeps the word as it is; any other count, zero included, makes it plural, and
    /// "go" becomes "goes".
    /// </summary>
    private string Plural(string word, int count)
    {
        if (count == 1)
        {
            return word;
        }
        else
        {
            if (word == "go")
            {
                return "goes";
            }
            else
            {
                return word + "s";
            }
        }
    }

    public void UpdateInfo()
    {
        // A negative goes count means a block is down, so only blocks are shown, in a larger font.
        if (playerGoesBeforePlacing >= 0)
        {
            PlayerInfo.text = "You have " + playerGoesBeforePlacing + " " + Plural("go", playerGoesBeforePlacing) + " before placing a block and " + playerBlocks + " " + Plural("block", playerBlocks) + ".";
            PlayerInfo.fontSize = 28;
        }
        else
        {
            PlayerInfo.text = "You have " + playerBlocks + " " + Plural("block", playerBlocks) + ".";
            PlayerInfo.fontSize = 37;
        }

        if (computerGoesBeforePlacing >= 0)
        {
            ComputerInfo.text = "Computer has " + computerGoesBeforePlacing + " " + Plural("go", computerGoesBeforePlacing) + " before placing a block and " + computerBlocks + " " + Plural("block", computerBlocks) + ".";
            ComputerInfo.fontSize = 28;
        }
        else
        {
            ComputerInfo.text = "Computer has " + computerBlocks + " " + Plural("block", computerBlocks) + ".";
            ComputerInfo.fontSize = 37;
        }
    }

    /// <summary>
    /// Applies the player's action for the clicked tile and starts the computer's reply, or shows
    /// the win panel when the computer is boxed in with no blocks left.
    /// </summary>
    public void Click(GameObject _object)
    {
        if (!computerMoving)
        {
            ResetBoardUI();

            int space = placeReferences.IndexOf(_object);
            // Greys the clicked tile after ResetBoardUI has restored the rest, so only the latest
            // click stays highlighted.
            _object.GetComponent<Button>().interactable = false;
            _object.GetComponent<Image>().color = Color.grey;
            int x = Getx(space);
            int y = space - GetValueOfX(x);

            if (!move)
            {
                boardCounters[x][y] = "PlayerBlock";
                // Placing any block ends the requirement to place one.
                playerGoesBeforePlacing = -1;
                playerBlocks -= 1;
            }
            else
            {
                // Clears the old counter tile through the position RenderBoard cached.
                boardCounters[playerCounterX][playerCounterY] = string.Empty;
                boardCounters[x][y] = "PlayerCounter";
                playerGoesBeforePlacing -= 1;
            }

            PrintBoard();

            // Set before RenderBoard so that its GetInteractable call disables every tile during
            // the computer's turn.
            computerMoving = true;

            RenderBoard();

            // Reverts a forced mode change once the forced action is done.
            if (hadSwitchMode)
            {
                SwitchMode();
                hadSwitchMode = false;
            }

            if (IsSurrounded("ComputerCounter", boardCounters) && computerBlocks == 0)
            {
                endGame = true;
                StartCoroutine(ShowResultTimed(Win, 2f));
            }
            else
            {
                StartCoroutine(ComputerMove());
            }
        }
    }

    /// <summary>
    /// Any value other than "Computer" maps to "Computer".
    /// </summary>
    private string GetOppasitionPlayer(string player)
    {
        if ("Computer" == player)
        {
            return "Player";
        }
        return "Computer";
    }

    /// <summary>
    /// Cycles one to three dots every time seconds until computerMoving clears or the coroutine is
    /// stopped.
    /// </summary>
    public IEnumerator Blink(float time)
    {
        while (computerMoving)
        {
            computerThinking.text = "Computer Thinking.";
            yield return new WaitForSeconds(time);
            computerThinking.text = "Computer Thinking..";
            yield return new WaitForSeconds(time);
            computerThinking.text = "Computer Thinking...";
            yield return new WaitForSeconds(time);
        }
    }

    /// <summary>
    /// Plays one computer turn: shows the thinking display, picks and applies a move, waits out a
    /// minimum delay, then either ends the game or hands control back to the player.
    /// </summary>
    public IEnumerator ComputerMove()
    {
        computerThinkingStuff.SetActive(true);
        computerMoving = true;
        IEnumerator blink = Blink(0.3f);
        StartCoroutine(blink);
        GetInteractable();
        RenderBoard();

        // The search below runs inside this frame, so these yields let the thinking display and
        // board draw before it starts.
        yield return null;
        yield return null;

        float startTime = Time.time;

        // The computer's opening is fixed: unless (3,1) is taken, it steps from (4,1) to (3,1)
        // without searching.
        if (computermoves > 0 || boardCounters[3][1] != string.Empty)
        {
            // Passes the live board, which Minimax changes and restores move by move, so it must
            // be back in its starting state before the lines below read it.
            Minimax(boardCounters, "Computer", 0, playerBlocks, computerBlocks, playerGoesBeforePlacing, computerGoesBeforePlacing);

            if (globalMinimaxBestmove[0] == 1)
            {
                Vector2Int computerCounter = FindCounter("ComputerCounter", boardCounters);
                boardCounters[computerCounter.x][computerCounter.y] = string.Empty;
                boardCounters[globalMinimaxBestmove[1]][globalMinimaxBestmove[2]] = "ComputerCounter";
                computerGoesBeforePlacing -= 1;
            }
            else
            {
                boardCounters[globalMinimaxBestmove[1]][globalMinimaxBestmove[2]] = "ComputerBlock";
                computerBlocks -= 1;
                computerGoesBeforePlacing = -1;
            }
        }
        else
        {
            boardCounters[4][1] = string.Empty;
            boardCounters[3][1] = "ComputerCounter";
            computerGoesBeforePlacing -= 1;
        }

        yield return null;

        // The wait is 0.8 seconds minus the search time; after a longer search the value is
        // negative and the wait ends on the next frame.
        yield return new WaitForSeconds(0.8f - (Time.time - startTime));//>0.8s delay for human feedback adjustment

        computerMoving = false;

        RenderBoard();
        computermoves += 1;

        // The player loses if boxed in with no blocks left.
        if (IsSurrounded("PlayerCounter", boardCounters) && playerBlocks == 0)
        {
            StartCoroutine(ShowResultTimed(Lose, 2));
            endGame = true;
        }
        else
        {
            GetInteractable();
        }

        StopCoroutine(blink);
        computerThinkingStuff.SetActive(false);
    }

    /// <summary>
    /// Scores a position for the computer: open tiles by its counter, a bonus when the player has
    /// two or fewer, and the block difference. With 4 and 2 open tiles and 3 against 2 blocks: (4 -
    /// 1) * 2 + (3 - 2) * 3 + 3 * 2 - 2 * 2 = 11.
    /// </summary>
    private int EvalBoard(List<List<string>> board, int playerBlocksEval, int computerBlocksEval)
    {
        Vector2Int computerCounter = FindCounter("ComputerCounter", board);
        Vector2Int playerCounter = FindCounter("PlayerCounter", board);

        float value = 0;
        int playerTotalAccessable = 0;
        int computerTotalAccesable = 0;
        for (int x = 0; x < 5; x++)
        {
            for (int y = 0; y < board[x].Count; y++)
            {
                if (board[x][y] == string.Empty)
                {
                    if (NextTo(x, y, computerCounter.x, computerCounter.y))
                    {
                        computerTotalAccesable += 1;
                    }
                    if (NextTo(x, y, playerCounter.x, playerCounter.y))
                    {
                        playerTotalAccessable += 1;
                    }
                }
            }
        }

        value += (computerTotalAccesable - 1) * 2;
        if (playerTotalAccessable <= 2)
        {
            value += (3 - playerTotalAccessable) * 3;
        }
        else
        {
            value -= playerTotalAccessable;//Play Accessable Tiles Lower
        }

        value += computerBlocksEval * 2;
        value -= playerBlocksEval * 2;
        return Mathf.RoundToInt(value);
    }

    /// <summary>
    /// Searches moves for the side named by player, computer maximising and player minimising, and
    /// returns a score and writes the chosen move. The board list is changed in place and restored
    /// after each trial move.
    /// </summary>
    public int Minimax(List<List<string>> boardCountersMinimax, string player, int depth, int playerBlocksMinimax, int computerBlocksMinimax, int playerGoesBeforePlacingMinimax, int computerGoesBeforePlacingMinimax)
    {
        // A side to move that is boxed in with no blocks has lost: a computer win scores 27 -
        // depth and a player win -20 + depth, so faster wins score higher.
        if (player == "Player" && IsSurrounded("PlayerCounter", boardCountersMinimax) && playerBlocksMinimax == 0)
        {
            return 27 - depth;
        }

        if (player == "Computer" && IsSurrounded("ComputerCounter", boardCountersMinimax) && computerBlocksMinimax == 0)
        {
            return -20 + depth;
        }
        // Depth shrinks early in the game and never drops below 2: with the defaults, depth 7
        // gives 3, then 5, then 7 as computermoves passes 3 and 7, and depth 5 gives 2, then 3,
        // then 5.
        maxDepth = depthSearch;
        if (computermoves <= forTake / 2)
        {
            maxDepth -= take * 2;
        }
        else
        {
            if (computermoves <= forTake)
            {
                maxDepth -= take;
            }
        }
        if (maxDepth < 2)
        {
            maxDepth = 2;
        }

        if (depth >= maxDepth)
        {
            return EvalBoard(boardCountersMinimax, playerBlocksMinimax, computerBlocksMinimax);
        }

        int moves;
        int startPlayerGoesBeforePlacing = playerGoesBeforePlacingMinimax;
        int startComputerGoesBeforePlacing = computerGoesBeforePlacingMinimax;

        if (player == "Computer")
        {
            moves = computerBlocksMinimax;
        }
        else
        {
            moves = playerBlocksMinimax;
        }
        Vector2Int playerCounter = FindCounter(player + "Counter", boardCountersMinimax);
        Vector2Int oppasitionPlayerCounter = FindCounter(GetOppasitionPlayer(player) + "Counter", boardCountersMinimax);

        List<List<int>> scoredMoves = new List<List<int>>();
        List<List<int>> potentialMoves = new List<List<int>>();

        // Counter moves are generated only when the counter can move and the side's goes before
        // placing aren't 0, since 0 forces a block.
        if (!IsSurrounded(player + "Counter", boardCountersMinimax))
        {
            if (player != "Computer" || computerGoesBeforePlacingMinimax != 0)
            {
                if (player != "Player" || playerGoesBeforePlacingMinimax != 0)
                {
                    for (int x = 0; x < 5; x++)
                    {
                        for (int y = 0; y < boardCounters[x].Count; y++)
                        {
                            if (boardCountersMinimax[x][y] == string.Empty && NextTo(x, y, playerCounter.x, playerCounter.y))
                            {
                                List<int> potentialMove = new List<int>();
                                potentialMove.Add(x);
                                potentialMove.Add(y);
                                potentialMove.Add(1);
                                potentialMoves.Add(potentialMove);
                            }

                        }
                    }
                }
            }
        }

        // Block candidates are every empty tile next to the opponent's counter plus only the first
        // other empty tile in scan order, which keeps the branching small.
        if (moves > 0)
        {
            bool hadAdded = false;
            for (int x = 0; x < 5; x++)
            {
                for (int y = 0; y < boardCounters[x].Count; y++)
                {
                    if (boardCountersMinimax[x][y] == string.Empty && NextTo(x, y, oppasitionPlayerCounter.x, oppasitionPlayerCounter.y))
                    {
                        List<int> potentialMove = new List<int>();
                        potentialMove.Add(x);
                        potentialMove.Add(y);
                        potentialMove.Add(2);
                        potentialMoves.Add(potentialMove);
                    }
                    else
                    {
                        if (boardCountersMinimax[x][y] == string.Empty && hadAdded == false)
                        {
                            List<int> potentialMove = new List<int>();
                            potentialMove.Add(x);
                            potentialMove.Add(y);
                            potentialMove.Add(2);
                            potentialMoves.Add(potentialMove);
                            hadAdded = true;
                        }
                    }

                }
            }
        }

        for (int moveIndex = 0; moveIndex < potentialMoves.Count; moveIndex++)
        {
            // The goes counts are reset from the saved start values on each pass, so one trial
            // move can't carry into the next.
            playerGoesBeforePlacingMinimax = startPlayerGoesBeforePlacing;
            computerGoesBeforePlacingMinimax = startComputerGoesBeforePlacing;

            Vector2Int playerCounterOther = new Vector2Int();

            if (potentialMoves[moveIndex][2] == 1)
            {
                playerCounterOther = FindCounter(player + "Counter", boardCountersMinimax);
                boardCountersMinimax[playerCounterOther.x][playerCounterOther.y] = string.Empty;
                boardCountersMinimax[potentialMoves[moveIndex][0]][potentialMoves[moveIndex][1]] = player + "Counter";
                if (player == "Computer")
                {
                    computerGoesBeforePlacingMinimax -= 1;
                }
                else
                {
                    playerGoesBeforePlacingMinimax -= 1;
                }
            }
            else
            {
                boardCountersMinimax[potentialMoves[moveIndex][0]][potentialMoves[moveIndex][1]] = player + "Block";
                moves -= 1;
                if (player == "Computer")
                {
                    computerGoesBeforePlacingMinimax = -1;
                }
                else
                {
                    playerGoesBeforePlacingMinimax = -1;
                }
            }

            if (player == "Computer")
            {
                computerBlocksMinimax = moves;
            }
            else
            {
                playerBlocksMinimax = moves;
            }

            // The opponent then moves one ply deeper, after which the board and block counts are
            // undone exactly as they were applied.
            int moveVal = Minimax(boardCountersMinimax, GetOppasitionPlayer(player), depth + 1, playerBlocksMinimax, computerBlocksMinimax, playerGoesBeforePlacingMinimax, computerGoesBeforePlacingMinimax);
            if (potentialMoves[moveIndex][2] == 1)
            {
                scoredMoves.Add(new List<int>() { 1, potentialMoves[moveIndex][0], potentialMoves[moveIndex][1], moveVal });
                boardCountersMinimax[playerCounterOther.x][playerCounterOther.y] = player + "Counter";
                boardCountersMinimax[potentialMoves[moveIndex][0]][potentialMoves[moveIndex][1]] = string.Empty;
            }
            else
            {
                scoredMoves.Add(new List<int>() { 2, potentialMoves[moveIndex][0], potentialMoves[moveIndex][1], moveVal });
                boardCountersMinimax[potentialMoves[moveIndex][0]][potentialMoves[moveIndex][1]] = string.Empty;
                moves += 1;
                if (player == "Computer")
                {
                    computerBlocksMinimax += 1;
                }
                else
                {
                    playerBlocksMinimax += 1;
                }
            }
        }

        // Strict comparison keeps the first of equal scores; if no move beats the start value of
        // -20 or 20, best stays an empty list and that start value is returned.
        int bestVal;
        List<int> best = new List<int>();
        if (player == "Computer")
        {
            bestVal = -20;
            for (int x = 0; x < scoredMoves.Count; x++)
            {
                if (scoredMoves[x][3] > bestVal)
                {
                    bestVal = scoredMoves[x][3];
                    best = scoredMoves[x];
                }
            }
        }
        else
        {
            bestVal = 20;
            for (int x = 0; x < scoredMoves.Count; x++)
            {
                if (scoredMoves[x][3] < bestVal)
                {
                    bestVal = scoredMoves[x][3];
                    best = scoredMoves[x];
                }
            }
        }
        globalMinimaxBestmove = best;
        return bestVal;
    }

    /// <summary>
    /// Shows or hides each tile's Counter child with the sprite and colour for its cell, records
    /// the player counter's position, then refreshes which tiles are clickable.
    /// </summary>
    public void RenderBoard()
    {
        for (int x = 0; x < 5; x++)
        {
            for (int y = 0; y < boardCounters[x].Count; y++)
            {
                if (boardCounters[x][y] == "PlayerBlock")
                {
                    nestedPlaceReferences[x][y].transform.Find("Counter").gameObject.SetActive(true);
                    nestedPlaceReferences[x][y].transform.Find("Counter").GetComponent<Image>().sprite = Block;
                    nestedPlaceReferences[x][y].transform.Find("Counter").GetComponent<Image>().color = PlayerColor;
                }
                else if (boardCounters[x][y] == "ComputerBlock")
                {
                    nestedPlaceReferences[x][y].transform.Find("Counter").gameObject.SetActive(true);
                    nestedPlaceReferences[x][y].transform.Find("Counter").GetComponent<Image>().sprite = Block;
                    nestedPlaceReferences[x][y].transform.Find("Counter").GetComponent<Image>().color = ComputerColor;
                }
                else if (boardCounters[x][y] == "PlayerCounter")
                {
                    nestedPlaceReferences[x][y].transform.Find("Counter").gameObject.SetActive(true);
                    nestedPlaceReferences[x][y].transform.Find("Counter").GetComponent<Image>().sprite = Counter;
                    nestedPlaceReferences[x][y].transform.Find("Counter").GetComponent<Image>().color = PlayerColor;
                    playerCounterX = x;
                    playerCounterY = y;
                }
                else if (boardCounters[x][y] == "ComputerCounter")
                {
                    nestedPlaceReferences[x][y].transform.Find("Counter").gameObject.SetActive(true);
                    nestedPlaceReferences[x][y].transform.Find("Counter").GetComponent<Image>().sprite = Counter;
                    nestedPlaceReferences[x][y].transform.Find("Counter").GetComponent<Image>().color = ComputerColor;
                }
                else
                {
                    nestedPlaceReferences[x][y].transform.Find("Counter").gameObject.SetActive(false);
                }
            }
        }

        GetInteractable();
    }
}
