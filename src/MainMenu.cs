/*
 * Plays a looping menu demo on fixed ticks. A red clone slides into place and sticks to the yellow
 * cube, and both take the finish tile's colour. The two then travel together, the purple cube
 * follows its own path, and after half a second everything resets. The stages are gated by the
 * spawned, sticked, first and second flags, and each path is a waypoint list consumed from the
 * front, which Restart rebuilds through Starter. Meanwhile the camera pans along one strip, jumps
 * to another and pans again, alternating.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    public GameObject cubePref;
    public GameObject yellowCube;
    public GameObject purpleCube;
    public GameObject orangeFinish;
    public float cubeSpeed = 5f;
    /// <summary>
    /// Waypoint queues whose entries are removed as they are reached, so they must be recreated
    /// before each replay.
    /// </summary>
    List<Vector2> firstWay;
    List<Vector2> secondWay;
    List<Vector2> thirdWay;
    List<Vector2> firstWayAfterStick;
    bool spawned;
    bool sticked;
    bool first;
    bool second;
    GameObject cubeClone;
    float time;
    Color yellowColor;

    public GameObject cam;
    Vector3 cameraMoves = new Vector3(3.5f, 2.5f, -10);

    public float cameraSpeed = 1f;
    bool flag = true;
    /// <summary>
    /// Rebuilds all four waypoint lists; it is called from Start and from Restart because the
    /// previous run emptied them.
    /// </summary>
    private void Starter(){
        firstWay = new List<Vector2>(){
            new Vector2 (0, -1),
            new Vector2 (0, 0),
        };
        firstWayAfterStick = new List<Vector2>(){
            new Vector2 (0, 1),
            new Vector2 (0, 2),
            new Vector2 (0, 3),
            new Vector2 (1, 3),
        };
        secondWay = new List<Vector2>(){
            new Vector2 (0, 0),
            new Vector2 (0, 1),
            new Vector2 (0, 2),
            new Vector2 (0, 3),
        };
        thirdWay = new List<Vector2>(){
            new Vector2 (-1, 1),
            new Vector2 (0, 1),
            new Vector2 (0, 0),
            new Vector2 (0, -1),
            new Vector2 (0, -2),
        };
    }

    void Start()
    {
        // Kept so Restart can undo the colour given to the yellow cube when the cubes stick.
        yellowColor = yellowCube.GetComponent<SpriteRenderer>().color;
        Starter();
    }
    void FixedUpdate()
    {
        if(!spawned){
            spawned = true;
            // The spawn tick does no movement; the clone starts moving on the next tick.
            cubeClone = Instantiate(cubePref, new Vector2(-1, -1), Quaternion.identity);
            cubeClone.gameObject.GetComponent<SpriteRenderer>().color = Color.red;
        }else{
            if(!sticked){
                if(firstWay.Count > 0){
                    // MoveTowards returns the target itself once it is within one step, so the
                    // exact equality below does become true. With cubeSpeed 5, the one-unit move
                    // from (-1,-1) to (0,-1) takes 0.2 seconds.
                    cubeClone.transform.position = Vector2.MoveTowards (cubeClone.transform.position, firstWay[0], cubeSpeed * Time.deltaTime);
                    if((Vector2)cubeClone.transform.position == firstWay[0])
                        firstWay.RemoveAt(0);
                }
                //Stick
                else{
                    cubeClone.gameObject.GetComponent<SpriteRenderer>().color = orangeFinish.gameObject.GetComponent<SpriteRenderer>().color;
                    yellowCube.gameObject.GetComponent<SpriteRenderer>().color = orangeFinish.gameObject.GetComponent<SpriteRenderer>().color;
                    sticked = true;
                }
            }else{
                if(!first){
                    // Both lists hold four points and advance together on each tick; the stage
                    // ends as soon as either list is empty.
                    if(secondWay.Count > 0 && firstWayAfterStick.Count > 0){                        
                        cubeClone.transform.position = Vector2.MoveTowards (cubeClone.transform.position, firstWayAfterStick[0], cubeSpeed * Time.deltaTime);
                        if((Vector2)cubeClone.transform.position == firstWayAfterStick[0])
                            firstWayAfterStick.RemoveAt(0);

                        yellowCube.transform.position = Vector2.MoveTowards (yellowCube.transform.position, secondWay[0], cubeSpeed * Time.deltaTime);
                        if((Vector2)yellowCube.transform.position == secondWay[0])
                            secondWay.RemoveAt(0);
                    }else{
                        first = true;
                    }
                }else{
                    if(!second){
                        if(thirdWay.Count > 0){
                            purpleCube.transform.position = Vector2.MoveTowards (purpleCube.transform.position, thirdWay[0], cubeSpeed * Time.deltaTime);
                            if((Vector2)purpleCube.transform.position == thirdWay[0])
                                thirdWay.RemoveAt(0);
                        }else{
                            second = true;
                        }              
                    }else{
                        // Holds the final pose for 0.5 seconds before replaying.
                        time += Time.deltaTime;
                        if(time >= 0.5)
                            Restart();
                    }
                }

            }
        }

        //Camera Move
        cam.transform.position = Vector3.MoveTowards (cam.transform.position, cameraMoves, cameraSpeed * Time.deltaTime);
        // Alternates two pans. After reaching (3.5, 2.5) the camera jumps to (-4.5, -0.5) and
        // heads for (3.5, -3.5); after that it jumps to (-4.5, 5.5) and heads back to (3.5, 2.5).
        // flag records which pan comes next.
        if(cam.transform.position == cameraMoves){
            if(!flag){
                cam.transform.position = new Vector3(-4.5f, 5.5f, -10);
                cameraMoves = new Vector3(3.5f, 2.5f, -10);
                flag = true;
            }else{
                cam.transform.position = new Vector3(-4.5f, -0.5f, -10);
                cameraMoves = new Vector3(3.5f, -3.5f, -10);
                flag = false;
            }
        }
        
    }

    /// <summary>
    /// Clears every stage flag so the next tick spawns a fresh clone, puts the yellow and purple
    /// cubes back at fixed start positions and refills the paths.
    /// </summary>
    private void Restart(){
        time = 0;
        spawned = false;
        sticked = false;
        first = false;
        second = false;
        Destroy(cubeClone);
        yellowCube.transform.position = new Vector2(1, 0);
        // Sticking turned the yellow cube orange.
        yellowCube.GetComponent<SpriteRenderer>().color = yellowColor;
        purpleCube.transform.position = new Vector2(-2, 1);
        Starter();
    }
}
