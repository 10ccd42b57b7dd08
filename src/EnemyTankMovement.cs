/*
 * Drives the tank around a closed loop of waypoints, the children of pathGroup. Every frame it
 * sets constant forward throttle on EnemyTankController, turns the body toward the current
 * waypoint and moves on to the next one once the tank is close enough.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyTankMovement : MonoBehaviour
{

    public float maxSteer = 15;
    public Transform pathGroup;
    public int currentPathObj;
    public float distFromPath = 20;
    private List<Transform> path;
    void Start()
    {
        GetPath();
    }

    void Update()
    {

        GetSteer();


    }


    void GetPath()
    {
        // GetComponentsInChildren also returns pathGroup itself, so it is filtered out. Waypoints
        // keep the hierarchy's depth-first order.
        Transform[] temp = pathGroup.GetComponentsInChildren<Transform>();
        path = new List<Transform>();
        foreach (Transform t in temp)
        {
            if (t != pathGroup)
            {
                path.Add(t);
               
            }
        }
    }


    void GetSteer()
    {
        GetComponent<EnemyTankController>().accel = 0.7f;
        // The waypoint is raised to the tank's own height, so the arrival check ignores height
        // differences.
        Vector3 localVector = transform.InverseTransformPoint(new Vector3(path[currentPathObj].position.x, transform.position.y, path[currentPathObj].position.z));


        Vector3 temp = path[currentPathObj].transform.position - transform.position;
        temp.y = 0;


        float angle = Vector3.Angle(transform.forward, temp);
        if (angle != 0.0f)
        {

            float diff = Quaternion.Angle(transform.rotation, Quaternion.LookRotation(temp));
            if (diff != 0.0f)
            {
                // Turns a deltaTime fraction of the remaining angle each frame, so turning slows
                // as the tank lines up.
                GetComponent<Rigidbody>().rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(temp), 1 * Time.deltaTime);



            }
        }




        if (localVector.magnitude <= distFromPath)
        {
            currentPathObj++;
            // Wraps back to the first waypoint, so the route loops.
            if (currentPathObj >= path.Count)
            {
                currentPathObj = 0;
            }
        }

    }

}
