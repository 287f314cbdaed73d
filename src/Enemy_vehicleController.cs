/*
 * Drives an enemy vehicle that patrols between move points until alerted, then either drives to a
 * destination or holds position, turns its turret toward the player and fires on a repeating
 * timer. Update handles patrol and alert movement, Attack is a coroutine that restarts itself, and
 * Damage lowers health until Destroy_Vehicle ends everything. Alert is set either one second after
 * Alert_Enemy or at once by Alert_Vehicle, which only tanks respond to. Dead, set only on
 * destruction, stops patrol, alert handling and further attack cycles.
 */
using UnityEngine;
using System.Collections;

public class Enemy_vehicleController : MonoBehaviour {

    public E_V Enemy_Vehicle;
    [HideInInspector]public UnityEngine.AI.NavMeshAgent V_Nav;
    public bool Active;
    public bool Mover;
    public bool Change_Pos;
    public bool Alert;
    [HideInInspector] public bool Dead;
    [HideInInspector] public bool Reached;
    /// <summary>
    /// Index of the next move point that Assign_Position will send the agent to.
    /// </summary>
    [HideInInspector] public int D;
    public enum E_V
    {
        Deployer_Vehicle, Tank
    }


    int Health = 1500;
    // Public Objects
    public GameObject[] Move_Points;
    public GameObject Player,Turret,Nosel, Enemy_Bullet,BulletPos,Destination,Fire,Body,Destroyed_Body,shootEffect,Explosion;
    public AudioClip Tank_Fire, Tank_Reload;

    void Start()
    {
        V_Nav = GetComponent<UnityEngine.AI.NavMeshAgent>();
        // Found by object name; the turret aims at it and each missile is pointed at it.
        Player = GameObject.Find("Bullet_Follower");

        if (PlayerPrefs.GetInt("Sound", 1) == 1)
        {
            gameObject.GetComponent<AudioSource>().Play();
        }
    }

    public void Alert_Enemy()
    {
        if (!Alert && !Dead)
        {
            Invoke("Alert_Attack", 1f);
        }
    }

    void Alert_Attack()
    {
        Alert = true;
       
    }
    void Update()
    {
        // A remaining distance under 1 means the current point is reached. The IsInvoking guard
        // keeps a deployer from queuing a new 5 second invoke on every frame while it waits.
        if (Active && !Alert && !Dead && Mover && Move_Points.Length > 0 && V_Nav.remainingDistance < 1f)
        {
            switch (Enemy_Vehicle)
            {
                case E_V.Deployer_Vehicle:
                   
                    if (!IsInvoking("Assign_Position")) Invoke("Assign_Position", 5);
                    break;
                case E_V.Tank:
                    Assign_Position();
                    break;
            }
           
        }

        #region Vehicle When Alert

        if (!Dead && Alert)
        {
            // With no destination, the vehicle stops where it is and attacks; Reached keeps this
            // branch from running again.
            if (Destination == null && !Reached)
            {
                V_Nav.Stop();
                V_Nav.enabled = false;
              
                StartCoroutine(Attack());
                Reached = true;
            }
          
            else
            {
                if (!Reached)
                {
                    V_Nav.SetDestination(Destination.transform.position);
                    Reached = true;
                }

                // The zero check skips a remaining distance of 0, which the agent can report
                // before its path is ready. Disabling the agent afterwards makes
                // isActiveAndEnabled false, so Attack is started only once.
                if (V_Nav.isActiveAndEnabled && V_Nav.remainingDistance != 0 && V_Nav.remainingDistance < 1)
                {
                    V_Nav.Stop();
                   
                    StartCoroutine(Attack());
                    V_Nav.enabled = false;
                }

            }


            // The vector runs from the player to the vehicle, and y is zeroed so the turret only
            // turns horizontally.
            Vector3 lookPos = gameObject.transform.position - Player.transform.position;
            lookPos.y = 0;
            Quaternion ro = Quaternion.LookRotation(lookPos);
            Turret.transform.rotation = Quaternion.Lerp(Turret.transform.rotation, ro, 5 * Time.deltaTime);

        }
        #endregion
    }


    #region ForTank
    public void Assign_Position()
    {
        // With 3 points, D goes 0, 1, 2 and then reaches 3. A tank resets D to 0 and loops; a
        // deployer stays put.
        if (D <= Move_Points.Length - 1)
        {
            V_Nav.SetDestination(Move_Points[D].transform.position);
            D++;
        }

        else if(Enemy_Vehicle == E_V.Tank)
        {
            D = 0;
        }

    }      
    #endregion



    public void Alert_Vehicle()
    {
        if(Enemy_Vehicle == E_V.Tank)
        {
            Alert = true;
            V_Nav.SetDestination(Destination.transform.position);
        }
    }
   

    #region For Attack
   
    /// <summary>
    /// Each cycle takes 7.5 seconds: a 4.5 second wait, the reload sound, a 3 second wait, then the
    /// shot.
    /// </summary>
    IEnumerator Attack()
    {

        print("Attack");
     
        yield return new WaitForSeconds(4.5f);
        if (PlayerPrefs.GetInt("Sound", 1) == 1)
        {
            gameObject.GetComponent<AudioSource>().PlayOneShot(Tank_Reload);
        }

        yield return new WaitForSeconds(3f);
        if (PlayerPrefs.GetInt("Sound", 1) == 1)
        {
            gameObject.GetComponent<AudioSource>().PlayOneShot(Tank_Fire);                      
        }

        GameObject Missile = Instantiate(Enemy_Bullet, BulletPos.transform.position, Quaternion.identity);
        Missile.transform.LookAt(Player.transform.position);
        Missile.GetComponent<Rigidbody>().AddForce(Missile.transform.forward * 2500);
        Missile.name = "Tank_Bullet";
        shootEffect.GetComponent<ParticleSystem>().Play();


        if (!Dead)
        {
            StartCoroutine(Attack());
        }
    }
    #endregion

    public void Damage(int Amount)
    {

        // Integer math: 100 becomes 40, so 3750 raw damage destroys the full 1500 health. An
        // amount of 2 rounds down to 0.
        Amount = (Amount * 2) / 5;
        Health = Health - Amount;

        if (Health <= 0)
        {
            print("Tank Destroyed");
            Destroy_Vehicle();
        }
    }

    public void Destroy_Vehicle()
    {
        // Ends the attack loop. Dead then blocks Update and Alert_Enemy.
        StopAllCoroutines();
        Dead = true;
        gameObject.GetComponent<BoxCollider>().enabled = false;
        Explosion.SetActive(true);
        Game_Controller.Instance.Kill_Count();
        Body.SetActive(false);
        Destroyed_Body.SetActive(true);
        gameObject.tag = "Untagged";

        if (PlayerPrefs.GetInt("Sound", 1) == 1)
        {
            GetComponent<AudioSource>().Stop();
        }
    }
}
