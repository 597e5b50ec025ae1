/*
 * Runs a level's puzzle: clicks select, pick up, place or move cubes on a unit grid, and every
 * board-changing action is snapshotted first so StepBack can undo it. A move follows a path from
 * Pathfinder. At each grid step FixedUpdate drags along the cubes found by GetSticked, then
 * ColorChanger mixes the connected group's colors and IsDone checks the finish points. The moving
 * and needPaint flags are shared by Update, FixedUpdate and the paint coroutines, and input and
 * motion wait while either is set. The spawner dictionary holds the cubes left to place per color
 * and feeds the two-per-page panel built by CubesUIFiller.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EventManager : MonoBehaviour
{
    /// <summary>
    /// Currently selected cube. Its first child is the marker made from selectedAnimator, which is
    /// destroyed on deselect, pick-up or when a move starts.
    /// </summary>
    private GameObject _selected;

    private bool moving = false;
    private Vector2 clickPos;
    /// <summary>
    /// Remaining cells of the current move, nearest first; FixedUpdate removes each one as it is
    /// reached.
    /// </summary>
    private List<Vector2> wayTo;
    private List<Sticked> neighbors;
    public float moveSpeed = 5f;

    public LayerMask whatStops;
    public LayerMask cubes;
    public LayerMask glass;
    public LayerMask enter;

    GameObject[] finishPoints;

    public GameObject cubePrefab;
    public GameObject selectedAnimator;
    public int stepsForGold = 1;

    public GameObject panelWithCubes;
    public GameObject cubeForUI;
    public GameObject prevBlockButton;
    public GameObject nextBlockButton;

    /// <summary>
    /// Page of the cube panel; page n shows entries 2n and 2n+1 of spawner.
    /// </summary>
    private int currentBlockNumber = 0;

    /// <summary>
    /// Cubes left to place, keyed by exact Color. Start fills it from spawnColors and spawnCount
    /// paired by index, so the lists need matching lengths and distinct colors, because
    /// Dictionary.Add throws on a duplicate key.
    /// </summary>
    private Dictionary<Color, int> spawner = new Dictionary<Color, int>();
    public List<Color> spawnColors = new List<Color>();
    public List<int> spawnCount = new List<int>();
    /// <summary>
    /// Each pick-up, spawn or move adds one and StepBack removes one; IsDone turns the total into a
    /// star rating.
    /// </summary>
    private int stepsCount = 0;
    public GameObject starsImage;
    public GameObject movesText;

    private bool needPaint = false;
    public float paintTime = 0.2f;
    private List<GameObject> paintThese;
    private Color colorToPaint;

    public Animator transitor;
    private List<History> histories = new List<History>();

    /// <summary>
    /// Set once the level is solved, so a paint coroutine that ends later does not run IsDone
    /// again.
    /// </summary>
    private bool bigDone = false;
    public Font ExtendedFont;
    private Font DefaultFont;

    // Start is called before the first frame update
    void Start()
    {
        finishPoints = GameObject.FindGameObjectsWithTag("Finish");
        for (int i = 0; i < spawnColors.Count; i++)
        {
            spawner.Add(spawnColors[i], spawnCount[i]);
        }

        CubesUIFiller();
        DefaultFont = movesText.GetComponent<Text>().font;
    }

    // Update is called once per frame
    void Update()
    {
        // No clicks are handled during a move or while a color mix is being painted.
        if (!moving && !needPaint)
        {
            if (Input.GetMouseButtonDown(0))
            {
                clickPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

                Collider2D clickOnCube = Physics2D.OverlapPoint(clickPos, cubes);
                // A cube with glass within 0.2 units of the click cannot be selected or picked up.
                if (clickOnCube && !Physics2D.OverlapCircle(clickPos, 0.2f, glass))
                {
                    // Clicking the selected cube again deselects it. If it stands on an enter
                    // cell, it also goes back to the panel, which counts as one move.
                    if (_selected == clickOnCube.gameObject)
                    {
                        Destroy(_selected.transform.GetChild(0).gameObject);
                        if (Physics2D.OverlapPoint(clickPos, enter))
                        {
                            // The snapshot is taken before the pick-up changes the board and the
                            // counts, so StepBack returns to this exact state.
                            WriteHistory();
                            CubePicker(clickOnCube);
                            stepsCount++;
                        }
                        _selected = null;
                    }
                    else
                    {
                        if (_selected != null)
                        {
                            Destroy(_selected.transform.GetChild(0).gameObject);
                        }
                        _selected = clickOnCube.gameObject;

                        Instantiate(selectedAnimator, _selected.transform);
                    }
                }
                else if (_selected == null && GUIRaycast.selectedCubeUI != null && Physics2D.OverlapCircle(new Vector2(Mathf.Round(clickPos.x), Mathf.Round(clickPos.y)), 0.2f, enter) && !Physics2D.OverlapCircle(new Vector2(Mathf.Round(clickPos.x), Mathf.Round(clickPos.y)), 0.2f, cubes))
                {
                    // Placing needs no cube selected, a panel entry chosen, and an enter cell with
                    // no cube at the rounded click point.
                    WriteHistory();
                    CubeSpawner(clickPos);
                    stepsCount++;
                }else if(_selected != null)
                {
                    // The target snaps to the nearest grid cell; a blocked cell starts no move.
                    clickPos = new Vector2(Mathf.Round(clickPos.x), Mathf.Round(clickPos.y));
                    if (!Physics2D.OverlapCircle(clickPos, 0.2f, whatStops)){
                        wayTo = Pathfinder(_selected.transform.position, clickPos);
                        // An unreachable cell gives no path to it; the cube stays selected.
                        if (wayTo[wayTo.Count - 1] != clickPos)
                        {
                            return;
                        }
                        // These are the cubes that travel with the selected one on the first step;
                        // FixedUpdate recomputes them for each later step.
                        neighbors = GetSticked(_selected.transform.position, wayTo[0]);
                        WriteHistory();
                        stepsCount++;
                        moving = true;

                        Destroy(_selected.transform.GetChild(0).gameObject);
                    }
                }
            }

        }

    }

    private void FixedUpdate()
    {
        if (_selected != null && !needPaint)
        {
            if (moving)
            {
                // Inside FixedUpdate, Time.deltaTime is the fixed step, so cubes advance moveSpeed
                // units per second. MoveTowards lands exactly on its target, which lets the
                // equality test below detect arrival.
                _selected.transform.position = Vector2.MoveTowards(_selected.transform.position, wayTo[0], moveSpeed * Time.deltaTime);
                foreach (Sticked iter in neighbors)
                {
                    iter.gameObject.transform.position = Vector2.MoveTowards(iter.gameObject.transform.position, iter.goesTo, moveSpeed * Time.deltaTime);
                }

                // Each reached cell triggers color mixing and the win check before the next step.
                // If mixing starts painting, needPaint pauses this method until the paint ends.
                if (wayTo[0] == new Vector2(_selected.transform.position.x, _selected.transform.position.y))
                {
                    ColorChanger(_selected);
                    IsDone();
                    
                    wayTo.RemoveAt(0);
                    if (wayTo.Count > 0)
                    {
                        // The chain is rebuilt from the new position, because the cubes next to
                        // the mover change after every step.
                        neighbors = GetSticked(_selected.transform.position, wayTo[0]);
                    }
                }

                // The move ends on the rounded click cell, which is also the last path cell. By
                // then wayTo is empty, and clearing moving keeps the wayTo checks above from
                // running again.
                if (clickPos == new Vector2(_selected.transform.position.x, _selected.transform.position.y))
                {
                    moving = false;
                    _selected = null;
                }
            }
        }
    }

    /// <summary>
    /// Greedy best-first search over unit grid steps toward finish. It returns cells from the first
    /// step through finish, excluding initial. If finish is unreachable, the loop exhausts the open
    /// list and returns initial alone.
    /// </summary>
    private List<Vector2> Pathfinder(Vector2 initial, Vector2 finish)
    {
        Vector2[] directions = { new Vector2(1, 0), new Vector2(0, 1), new Vector2(-1, 0), new Vector2(0, -1) };
        VecPair end = new VecPair(initial);
        List<VecPair> checkVec = new List<VecPair> { end };
        List<Vector2> alreadyChecked = new List<Vector2>();



        while (checkVec.Count > 0)
        {
            // The open node nearest to finish in straight-line distance is expanded first; on a
            // tie, the earlier node is kept.
            VecPair temp = selectClosestPoint(checkVec, finish);

            if (temp.Vec == finish)
            {
                end = temp;
                break;
            }

            foreach (Vector2 iter in directions)
            {
                // Only cells already expanded are skipped, so one cell can be queued several times
                // from different parents.
                if (!Physics2D.OverlapPoint(temp.Vec + iter, whatStops) && !alreadyChecked.Contains(temp.Vec + iter))
                {
                    checkVec.Add(new VecPair(temp.Vec + iter, temp));
                }
            }
            alreadyChecked.Add(temp.Vec);
            checkVec.Remove(temp);
        }

        // The path is rebuilt by walking back through parents and dropping the root. From (0,0) to
        // (2,0) over free cells, the chain (2,0)->(1,0)->(0,0) yields [(1,0), (2,0)].
        List<Vector2> result = new List<Vector2> { end.Vec };

        if (end.Par == null)
        {
            return result;
        }
        while (true)
        {
            end = end.Par;
            if (end.Par == null)
            {
                break;
            }else
            {
                result.Insert(0, end.Vec);
            }
        }

        return result;
    }

    /// <summary>
    /// Scans linearly for the node nearest to finish. The list must not be empty, which the
    /// caller's loop condition ensures.
    /// </summary>
    private VecPair selectClosestPoint(List<VecPair> vecPairs, Vector2 finish)
    {
        float minDist = Vector2.Distance(vecPairs[0].Vec, finish);
        VecPair minVec = vecPairs[0];
        foreach (VecPair iter in vecPairs)
        {
            if (Vector2.Distance(iter.Vec, finish) < minDist)
            {
                minVec = iter;
                minDist = Vector2.Distance(iter.Vec, finish);
            }
        }

        return minVec;
    }

    /// <summary>
    /// Finds the cubes pulled along when the cube at startPos moves into nextStep. If nextStep
    /// holds a cube, only that cube is returned, and it moves back into startPos, so the two swap.
    /// Otherwise it follows a chain: from the current cell it takes the first unvisited cube to the
    /// right, up, left or down and gives it the cell it came from as its target. It continues from
    /// that cube until no new neighbor is found, so each cube steps into the cell the one ahead of
    /// it vacates.
    /// </summary>
    private List<Sticked> GetSticked(Vector2 startPos, Vector2 nextStep)
    {
        Vector2[] directions = { new Vector2(1, 0), new Vector2(0, 1), new Vector2(-1, 0), new Vector2(0, -1) };
        Sticked next = null;
        List<Sticked> nextList = new List<Sticked>();
        // The mover's own cell starts as visited, so the chain never leads back to it.
        List<Vector2> alreadyChecked = new List<Vector2> { startPos };

        if (Physics2D.OverlapCircle(nextStep, 0.2f, cubes))
        {
            nextList.Add(new Sticked(Physics2D.OverlapCircle(nextStep, 0.2f, cubes).gameObject, startPos));
            return nextList;
        }

        while (true)
        {
            bool isBreak = true;
            foreach (Vector2 iter in directions)
            {
                if (Physics2D.OverlapPoint(startPos + iter, cubes) && !alreadyChecked.Contains(startPos + iter))
                {
                    next = new Sticked(Physics2D.OverlapPoint(startPos + iter, cubes).gameObject, startPos);
                    isBreak = false;
                    break;
                }
            }

            if (isBreak)
            {
                break;
            }
            nextList.Add(next);
            alreadyChecked.Add(next.gameObject.transform.position);
            startPos = next.gameObject.transform.position;
        }
        return nextList;
    }

    /// <summary>
    /// The level is solved only when every finish point has a cube within 0.1 units whose red,
    /// green and blue each lie within 0.02 of the point's own color. A scene with no finish points
    /// counts as solved.
    /// </summary>
    private void IsDone()
    {
        bool isDone = true;
        foreach (GameObject iter in finishPoints)
        {
            if (Physics2D.OverlapCircle(iter.transform.position, 0.1f, cubes))
            {
                Color iterColor = Physics2D.OverlapCircle(iter.transform.position, 0.1f, cubes).gameObject.GetComponent<SpriteRenderer>().color;
                Color finishPointColor = iter.GetComponent<SpriteRenderer>().color;
                if (Mathf.Abs(iterColor.r - finishPointColor.r) <= 0.02 && Mathf.Abs(iterColor.g - finishPointColor.g) <= 0.02 && Mathf.Abs(iterColor.b - finishPointColor.b) <= 0.02)
                {
                    continue;
                }
            }
            isDone = false;
            break;
        }

        if (isDone)
        {
            bigDone = true;
            // Disabling stops further input and, through OnDisable, hides the panel arrows.
            this.enabled = false;
            // The stored rating only rises. With stepsForGold 5, for example, 5 moves give 3
            // stars, 6 or 7 give 2 and 8 or more give 1. Each value is written only if it beats
            // the stored one, and a missing key reads as 0.
            if (stepsCount <= stepsForGold)
            {
                PlayerPrefs.SetInt("Stars Level " + SceneManager.GetActiveScene().buildIndex, 3);
            }
            else
            {
                if (stepsCount <= (stepsForGold + 2) && PlayerPrefs.GetInt("Stars Level " + SceneManager.GetActiveScene().buildIndex) < 2)
                {
                    PlayerPrefs.SetInt("Stars Level " + SceneManager.GetActiveScene().buildIndex, 2);
                }else
                {
                    if (PlayerPrefs.GetInt("Stars Level " + SceneManager.GetActiveScene().buildIndex) < 1)
                    {
                        PlayerPrefs.SetInt("Stars Level " + SceneManager.GetActiveScene().buildIndex, 1);
                    }
                }
            }

            // Unlocks the next build index unless a later level is already recorded.
            if (PlayerPrefs.GetInt("LastLevel") <= SceneManager.GetActiveScene().buildIndex)
            {
                PlayerPrefs.SetInt("LastLevel", SceneManager.GetActiveScene().buildIndex + 1);
            }
            // Both coroutines run side by side: buttons and panel shrink and the stars appear
            // while the camera zooms out before the next scene loads.
            StartCoroutine(HideButtons());
            StartCoroutine(LevelDone());
        }
        
    }

    IEnumerator ShowStars()
    {
        starsImage.SetActive(true);

        // Any saved language other than EN switches the moves label to ExtendedFont; EN restores
        // the font read in Start.
        if (PlayerPrefs.GetString("GameLang") != "EN")
        {
            movesText.GetComponent<Text>().font = ExtendedFont;
        }
        else
        {
            movesText.GetComponent<Text>().font = DefaultFont;
        }

        movesText.GetComponent<Text>().text = Localizer.locale["Moves"] + " - " + stepsCount;

        movesText.transform.localScale = new Vector3(0f, 0f, 1f);
        movesText.SetActive(true);

        // Grows the label from scale 0 to about 1 in ten fixed steps.
        for (int i = 0; i< 10; i++)
        {
            movesText.transform.localScale += new Vector3(0.1f, 0.1f, 0f);
            yield return new WaitForFixedUpdate();
        }
    }

    IEnumerator HideButtons()
    {
        GameObject obj = GameObject.Find("Top Buttons");
        // Twenty steps of 0.05 take one unit off each axis. Both objects are then deactivated and
        // the stars shown.
        for (int i = 0; i < 20; i++)
        {
            obj.transform.localScale -= new Vector3(0.05f, 0.05f, 0f);
            panelWithCubes.transform.localScale -= new Vector3(0.05f, 0.05f, 0f);
            yield return new WaitForFixedUpdate();
        }
        obj.SetActive(false);
        panelWithCubes.SetActive(false);
        StartCoroutine(ShowStars());
    }

    IEnumerator LevelDone()
    {
        // Timeline: a 0.2 s pause, ten fixed zoom steps adding 1 to the orthographic size, a 1.5 s
        // hold, then the transition trigger and 0.5 s before the next build index loads.
        yield return new WaitForSeconds(0.2f);
        Camera cam = Camera.main;
        for (int i=0; i < 10; i++)
        {
            cam.orthographicSize += 0.1f;
            yield return new WaitForFixedUpdate();
        }
        yield return new WaitForSeconds(1.5f);
        transitor.SetTrigger("Transition");
        yield return new WaitForSeconds(0.5f);
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }

    /// <summary>
    /// Mixes the colors of the group touching checking. A breadth-first walk over cubes in the four
    /// neighboring cells collects the group. If the group holds more than one distinct color, every
    /// cube is painted toward their average, taken in CMYK space.
    /// </summary>
    private void ColorChanger(GameObject checking)
    {
        Vector2[] directions = { new Vector2(1, 0), new Vector2(0, 1), new Vector2(-1, 0), new Vector2(0, -1) };
        List<GameObject> visited = new List<GameObject>();
        List<GameObject> queue = new List<GameObject>();
        queue.Add(checking);

        while (queue.Count > 0)
        {
            checking = queue[0];
            Vector2 checkingPos = new Vector2(checking.transform.position.x, checking.transform.position.y);

            foreach (Vector2 iter in directions)
            {
                Collider2D check = Physics2D.OverlapCircle(checkingPos + iter, 0.2f, cubes);
                // A cube is marked visited only when dequeued, so it can be queued more than once
                // before then; the distinct color list below is unaffected.
                if (check && !visited.Contains(check.gameObject))
                {
                    queue.Add(check.gameObject);
                }
            }

            visited.Add(checking);
            queue.Remove(checking);
        }

        List<Color> colorsList = new List<Color>();

        foreach (GameObject iter in visited)
        {
            Color col = iter.GetComponent<SpriteRenderer>().color;
            if (!colorsList.Contains(col))
            {
                colorsList.Add(col);
            }
        }

        // Each distinct color counts once, however many cubes carry it. A group of a single color
        // is left unchanged.
        if (colorsList.Count > 1)
        {
            float r = 0;
            float g = 0;
            float b = 0;
            float k = 0;

            foreach (Color iter in colorsList)
            {
                float maxRGB = iter.r;
                if (iter.r < iter.g)
                {
                    maxRGB = iter.g;
                }
                if (maxRGB < iter.b)
                {
                    maxRGB = iter.b;
                }
                // Converts to CMYK: K = 1 - max(R,G,B) and each ink = (1 - channel - K) / (1 - K).
                // Here r, g and b accumulate cyan, magenta and yellow.
                float tempK = 1 - maxRGB;

                // Pure black is K1 alone; dividing by 1 - tempK would give NaN.
                float tempR = tempK == 1 ? 0 : (1 - iter.r - tempK) / (1 - tempK);
                float tempG = tempK == 1 ? 0 : (1 - iter.g - tempK) / (1 - tempK);
                float tempB = tempK == 1 ? 0 : (1 - iter.b - tempK) / (1 - tempK);
                
                r += tempR;
                g += tempG;
                b += tempB;
                k += tempK;
            }

            r /= colorsList.Count;
            g /= colorsList.Count;
            b /= colorsList.Count;
            k /= colorsList.Count;

            // Converts back to RGB as (1 - ink) * (1 - K). Red (1,0,0) is C0 M1 Y1 K0 and blue
            // (0,0,1) is C1 M1 Y0 K0; the averages C0.5 M1 Y0.5 K0 give (0.5, 0, 0.5).
            colorToPaint = new Color((1 - r) * (1 - k), (1 - g) * (1 - k), (1 - b) * (1 - k));
            paintThese = visited;
            // Set before the coroutines start, so Update and FixedUpdate wait for the paint to
            // finish.
            needPaint = true;
            foreach (GameObject iter in paintThese)
            {
                StartCoroutine(PaintIt(iter, colorToPaint));
            }
        }
    }

    /// <summary>
    /// Rebuilds the panel for the current page. The arrows show when an earlier or later page
    /// exists, old entries are destroyed, and one UI cube with color and remaining count is created
    /// for each of the page's two dictionary entries, in enumeration order.
    /// </summary>
    private void CubesUIFiller()
    {
        if (currentBlockNumber > 0)
        {
            prevBlockButton.SetActive(true);
        }else
        {
            prevBlockButton.SetActive(false);
        }

        // Page n covers entries up to 2n+1. With 5 colors, page 1 shows entries 2 and 3 and keeps
        // next visible, while page 2 (6 >= 5) hides it.
        if(currentBlockNumber*2 + 2 >= spawner.Count)
        {
            nextBlockButton.SetActive(false);
        }
        else
        {
            nextBlockButton.SetActive(true);
        }

        foreach (Transform child in panelWithCubes.transform)
        {
            Destroy(child.gameObject);
        }

        int i = 0;
        foreach (KeyValuePair<Color, int> iter in spawner)
        {
            // Entries before the page are skipped, and the loop ends at the first entry past it.
            if(i/2 < currentBlockNumber)
            {
                i++;
                continue;
            }else if (i/2 > currentBlockNumber)
            {
                break;
            }

            i++;

            GameObject cube = Instantiate(cubeForUI, panelWithCubes.transform);
            cube.transform.GetChild(0).GetComponent<Image>().color = iter.Key;
            cube.transform.GetChild(1).GetComponent<Text>().text = "x" + iter.Value.ToString();
        }
    }

    public void NextCubesBlock()
    {
        currentBlockNumber++;
        CubesUIFiller();
    }

    public void PrevCubesBlock()
    {
        currentBlockNumber--;
        CubesUIFiller();
    }

    /// <summary>
    /// Places a cube of the chosen panel color at the rounded click cell, takes one from that
    /// color's count and clears the panel choice.
    /// </summary>
    private void CubeSpawner(Vector2 clickPos)
    {
        if (GUIRaycast.selectedCubeUI != null)
        {
            GameObject instantiateCube = Instantiate(cubePrefab, new Vector2(Mathf.Round(clickPos.x), Mathf.Round(clickPos.y)), Quaternion.identity);
            Color color = GUIRaycast.selectedCubeUI.GetChild(0).GetComponent<Image>().color;
            instantiateCube.GetComponent<SpriteRenderer>().color = color;

            // A color leaves the panel when its last cube is used.
            if (spawner[color] <= 1)
            {
                spawner.Remove(color);
            }
            else{
                spawner[color] -= 1;
            }

            GUIRaycast.selectedCubeUI = null;
            // Steps back a page if removing a color left the current page empty. With 3 colors on
            // page 1, removing one leaves 2, (2-1)/2 is 0, so the page becomes 0. With none left,
            // (0-1)/2 truncates to 0 and page 0 stays.
            if (currentBlockNumber > ((spawner.Count - 1)/2))
            {
                currentBlockNumber--;
            }
            CubesUIFiller();

            // A new cube can join groups, so colors are mixed from it right away.
            ColorChanger(instantiateCube);
        }
    }

    /// <summary>
    /// Returns the picked cube's color to the panel, adding the key if that color had run out, then
    /// removes the cube.
    /// </summary>
    private void CubePicker(Collider2D hit)
    {
        Color hitColor = hit.gameObject.GetComponent<SpriteRenderer>().color;
        if (spawner.ContainsKey(hitColor))
        {
            spawner[hitColor] += 1;
        }
        else
        {
            spawner[hitColor] = 1;
        }

        CubesUIFiller();
        Destroy(hit.gameObject);
    }

    /// <summary>
    /// Snapshots every Player-tagged object's position and color plus a copy of the counts, so
    /// later changes to spawner do not alter it.
    /// </summary>
    private void WriteHistory()
    {
        histories.Add(new History(GameObject.FindGameObjectsWithTag("Player").ToList(), spawner));
    }

    /// <summary>
    /// Undo: clears move and paint state and stops every coroutine of this component. It then
    /// replaces all Player-tagged objects with fresh cubePrefab copies from the last snapshot,
    /// restores that snapshot's counts and drops it. Returns false when there is nothing to undo.
    /// </summary>
    public bool StepBack()
    {
        if(histories.Count > 0)
        {
            needPaint = false;
            moving = false;
            _selected = null;

            StopAllCoroutines();

            foreach (var iter in GameObject.FindGameObjectsWithTag("Player"))
            {
                Destroy(iter);
            }

            History lastHistory = histories.Last();
            for (int i = 0; i < lastHistory.positions.Count; i++)
            {
                Instantiate(cubePrefab, lastHistory.positions[i], Quaternion.identity).GetComponent<SpriteRenderer>().color = lastHistory.colors[i];
            }
            // The snapshot is removed right after, so taking its dictionary instead of copying it
            // leaves no shared reference.
            spawner = lastHistory.cubesUI;
            CubesUIFiller();
            stepsCount--;
            histories.RemoveAt(histories.Count - 1);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Fades a cube to finalColor over paintTime seconds, one lerp per frame.
    /// </summary>
    IEnumerator PaintIt(GameObject obj, Color finalColor)
    {
        Color startColor = obj.GetComponent<SpriteRenderer>().color;
        var time = 0.0f;
        while (time < paintTime)
        {
            // Set again every frame because several PaintIt coroutines run at once and the first
            // to end clears the flag; the others restore it on their next frame.
            needPaint = true;

            time += Time.deltaTime;
            obj.GetComponent<SpriteRenderer>().color = Color.Lerp(startColor, finalColor, time / paintTime);
            yield return null;
        }

        obj.GetComponent<SpriteRenderer>().color = finalColor;
        needPaint = false;
        // Mixing can complete the level, so the win check runs again once the paint ends.
        if (!bigDone)
        {
            IsDone();
        } 
    }

    /// <summary>
    /// Pausing or solving the level disables this component, which hides both arrows. OnEnable
    /// brings them back after 0.2 s, using the same page rule as CubesUIFiller.
    /// </summary>
    private void OnDisable()
    {
        prevBlockButton.SetActive(false);
        nextBlockButton.SetActive(false);
    }
    
    private void OnEnable()
    {
        StartCoroutine(LateOnEnable());
    }

    IEnumerator LateOnEnable()
    {
        yield return new WaitForSeconds(0.2f);
        if (currentBlockNumber > 0)
        {
            prevBlockButton.SetActive(true);
        }
        else
        {
            prevBlockButton.SetActive(false);
        }

        if (currentBlockNumber * 2 + 2 >= spawner.Count)
        {
            nextBlockButton.SetActive(false);
        }
        else
        {
            nextBlockButton.SetActive(true);
        }
        
    }
}

/// <summary>
/// A search node: a cell plus the node it was reached from. The start node has a null parent, which
/// ends the path walk-back.
/// </summary>
class VecPair
{
        public Vector2 Vec { get; set; }
        public VecPair Par { get; set; }
        
        public VecPair(Vector2 vec, VecPair par)
        {
            Vec = vec;
            Par = par;
        }

        public VecPair(Vector2 vec)
        {
            Vec = vec;
        }
}

    /// <summary>
    /// A cube moved along with the selected one, and the cell it heads for during the current step.
    /// </summary>
    class Sticked
    {
        public GameObject gameObject { get; set; }
        public Vector2 goesTo { get; set; }

        public Sticked(GameObject obj, Vector2 goes)
        {
            gameObject = obj;
            goesTo = goes;
        }
    }

    /// <summary>
    /// Board snapshot for undo: positions and colors at matching indices, plus its own copy of the
    /// panel counts.
    /// </summary>
    class History
    {
        public List<Vector2> positions = new List<Vector2>();
        public List<Color> colors = new List<Color>();
        public Dictionary<Color, int> cubesUI;

        public History(List<GameObject> gameObjects, Dictionary<Color, int> spawner)
        {
            foreach (GameObject iter in gameObjects)
            {
                positions.Add(iter.transform.position);
                colors.Add(iter.GetComponent<SpriteRenderer>().color);
            }

            cubesUI = new Dictionary<Color, int>(spawner);
        }
    }
