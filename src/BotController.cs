using System.Collections;
using UnityEngine;
using ExitGames.Client.Photon;
using System.Collections.Generic;

public class BotController : MonoBehaviour
{
    //  Object info
    private CarController target;
    private bool isFictiveMode = false;
    public int id;

    //  Components
    private VehicleParent vp;

    //  Layer mask for obstacles
    public LayerMask layerMask;

    // Self crash
    private bool selfCrashed = false;

    // Stuck info
    float timeInStuckMode = 0f;
    float timeInTryingGetFreeMode = 0f;

    //  Vector point to move
    private Vector3 targetPoint = Vector3.zero;

    //  Start is called before the first frame update
    IEnumerator Start()
    {
        vp = GetComponent<VehicleParent>();
        layerMask = 1;
        // Bots wait six seconds after spawning before choosing their first opponent.
        yield return new WaitForSeconds(6f);
        FindNewTarget();
    }

    //  Update is called once per frame
    void Update()
    {
        if (selfCrashed) // if player has already crashed itself than stop Update() calling
            return;

        //  No target for bot
        if (target == null) // or we have not found them
        {
            // With no target, the bot keeps driving at the last targetPoint, which starts at the
            // world origin.
            MoveToTarget();
            return;
        }

        if (target.Alive == false)
            FindNewTarget();

        if (target.Alive == true)
        {
            targetPoint = target.transform.position; //  Target position

            MoveToTarget();
        }

        //  Is bot is stucked realy
        CheckIsStucked();
    }

    //  Move to target
    void MoveToTarget()
    {
        //  Target position in local space of bot
        Vector3 localTarget = transform.InverseTransformPoint(targetPoint);

        if (!isFictiveMode)
        {
            Debug.DrawLine(transform.position, targetPoint, Color.yellow);
            vp.SetAccel(1f);
            vp.SetBrake(0f);
            // A non-positive local x means the point lies to the bot's left, so steer fully left.
            if (localTarget.x <= 0f) // Move car to left
                vp.SetSteer(-1f);
            else
                vp.SetSteer(1f);
        }
        else // If bot look Fictive target
        {
            // Fictive mode is the unstick manoeuvre: no throttle and full brake, steering toward
            // the target's side.
            vp.SetAccel(0f);
            vp.SetBrake(1f);
            vp.SetSteer(localTarget.x < 0 ? -1 : 1);
        }
    }

    //  We need to find another target if current crashed
    void FindNewTarget()
    {
        // OtherCars must be non-empty here, or the random index has no valid range.
        target = GameController.instance.OtherCars[Random.Range(0, GameController.instance.OtherCars.Count)];

        if (target.Alive && target.gameObject.GetInstanceID() != gameObject.GetInstanceID())
        {
            targetPoint = target.transform.position;
            return;
        }

        // If the random pick is dead or the bot itself, take the first other living car in list
        // order; if there is none, the pick stays.
        if (!target.Alive || target.gameObject.GetInstanceID() == gameObject.GetInstanceID())
            for (int i = 0; i < GameController.instance.OtherCars.Count; i++) // select another target
            {
                if (GameController.instance.OtherCars[i].Alive && gameObject.GetInstanceID() != GameController.instance.OtherCars[i].gameObject.GetInstanceID())
                {
                    target = GameController.instance.OtherCars[i];
                    targetPoint = target.transform.position;
                    break;
                }
            }
    }

    private void OnCollisionEnter(Collision collision)
    {
        // Bumping another car triggers a retarget only in offline games.
        if (GameController.isOffline)
            if (collision.collider.CompareTag("Car"))
            {
                FindNewTarget();
            }
    }

    //  When car is crashed find another player to driving
    public void SetTarget(CarController target)
    {
        this.target = target;
    }

    /// <summary>
    /// Check is car is stopped
    /// </summary>
    private void CheckIsStucked()
    {
        //  If car bot is stucked
        if (vp.sqrVelMag < 4f)
        {
            // Speed below 2 units/s (squared velocity 4) for more than 3 s switches to fictive
            // mode for about 2.7 s.
            if (!isFictiveMode)
            {
                timeInStuckMode += Time.deltaTime;
                if (timeInStuckMode > 3f) // if car is stucked then switch in another mode
                {
                    isFictiveMode = true;
                    timeInStuckMode = 0f;
                }
            }
            else
            {
                timeInTryingGetFreeMode += Time.deltaTime;

                if (timeInTryingGetFreeMode > 2.7f)
                {
                    timeInStuckMode = 0f;
                    isFictiveMode = false;
                    timeInTryingGetFreeMode = 0f;
                }
            }
        }
        else
        {
            // While moving, the stuck timer is cleared only every 2.7 s, so short slowdowns can
            // add up.
            timeInTryingGetFreeMode += Time.deltaTime;

            if (timeInTryingGetFreeMode > 2.7f)
            {
                timeInStuckMode = 0f;
                isFictiveMode = false;
                timeInTryingGetFreeMode = 0f;
            }
        }
    }

    /// <summary>
    /// If Cars is collided against wall and cant move
    /// </summary>
    public void OnSelfCrash()
    {
        // This flag stops all further steering in Update, and the handbrake holds the car.
        selfCrashed = true;
        vp.SetAccel(0f);
        vp.SetBrake(0f);
        vp.SetEbrake(0.8f);
    }

    /// <summary>
    /// Check is car has any obstacles - walls, parking cars, other players
    /// </summary>
    /// <returns></returns>
    bool IsObstacleOnFront()
    {
        // Probe length is 0.75 of the target's z size, e.g. 4 gives 3 units, so a target must be
        // set.
        return Physics.Raycast(transform.position, transform.forward, target.size.z * .5f * 1.5f, layerMask);
    }
}
