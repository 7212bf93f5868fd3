/*
 * Couples a car to the tow truck with a ConfigurableJoint on carHand, and uncouples it by
 * destroying that joint. Coupling needs both tow tips touching the same car and the attach button
 * pressed within the last second. Update checks both every frame and keeps the attach button's
 * text and interactability in step with rcc.towCoupled. Hard collisions also take time off the
 * mission timer, at most once every five seconds.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class TowController : MonoBehaviour
{
    public float uralX;

    public float uralY = 4f;

    public float uralZ = 9f;

    public GameObject carHand;

    public Action<string> CarCoupled;

    public Action CarDecoupled;

    public Button attachCar;

    public Tow towTipRight;

    public Tow towTipLeft;

    [SerializeField]
    private Collider towCollider;

    [SerializeField]
    private GameObject towObject;

    public CarEvacuation car;

    [SerializeField]
    private Timer timer;

    private ConfigurableJoint joint1;

    private ConfigurableJoint joint2;

    private RCCCarControllerV2 rcc;

    private RCCUIDashboardButton towButton;

    /// <summary>
    /// Seconds since the last collision penalty; it starts at 5, so the first hit can count after
    /// one frame.
    /// </summary>
    private float damageTimer;

    /// <summary>
    /// Seconds since the last uncoupling; coupling waits until this passes 3.
    /// </summary>
    private float cullDownTimer;

    private Text attachCarText;

    private const string ATTACH = "ATTACH";

    private const string DETACH = "DETACH";

    private bool canAttach;

    void Start()
    {
        damageTimer = 5;
        cullDownTimer = 3;
        attachCarText = attachCar.GetComponentInChildren<Text>();
        towButton = towObject.GetComponent<RCCUIDashboardButton>();

        // Forwards the dashboard button's decouple signal to CarDecoupled when that has listeners.
        towButton.CarDecouple += () => { if (CarDecoupled != null) { CarDecoupled(); } };

        rcc = gameObject.GetComponent<RCCCarControllerV2>();
    }

    public void ClickedAttach()
    {
        canAttach = true;
        // Invoke finds the method by name, so renaming CantBeAttached silently breaks the
        // one-second window; a press still counts if the tips reach the car within that second.
        Invoke("CantBeAttached", 1f);
    }

    void CantBeAttached()
    {
        canAttach = false;
    }

    void Update()
    {
        damageTimer += Time.deltaTime;
        cullDownTimer += Time.deltaTime;

        // && binds tighter than ||, so this covers three cases, each with a joint present: tow
        // off, joint without a body, or tow on but not coupled. Destroy acts at the end of the
        // frame, after which Unity's == treats joint1 as null, so this branch runs once per
        // uncoupling.
        if (rcc.towOn == false && joint1 != null
                            || joint1 != null && joint1.connectedBody == null ||
                            (rcc.towOn && !rcc.towCoupled && joint1 != null))
        {
            if (car != null)
            {
                car = null;
            }
            if (joint1 != null) Destroy(joint1);

            cullDownTimer = 0;
            rcc.towCoupled = false;
            return;
        }

        if (towTipLeft.carToEvacuate != null && towTipRight.carToEvacuate != null)
        {
            // A joint that exists but has lost its body is reused below rather than added again.
            if (joint1 == null || joint1.connectedBody == null)
            {
                if (towTipLeft.carToEvacuate == towTipRight.carToEvacuate)
                {
                    attachCar.interactable = true;
                    attachCarText.text = ATTACH;
                    if (cullDownTimer > 3 && canAttach)
                    {
                        canAttach = false;
                        rcc.towCoupled = true;
                        Debug.Log("сцепить");
                        if (joint1 == null)
                            joint1 = carHand.AddComponent<ConfigurableJoint>();
                        SetUpJoint(joint1);
                        car = towTipLeft.carToEvacuate.GetComponent<CarEvacuation>();
                        if (CarCoupled != null) { CarCoupled(towTipLeft.carToEvacuate.name); }
                    }
                    // Returning skips the refresh below, which would disable the button again
                    // while nothing is coupled; after coupling, the next frame shows DETACH.
                    return;
                }
            }
        }
        if (rcc.towCoupled)
        {
            attachCar.interactable = true;
            attachCarText.text = DETACH;
        }
        else
        {
            attachCar.interactable = false;
            attachCarText.text = ATTACH;
        }
    }

    /// <summary>
    /// Locked position with free rotation makes the car swing on a pivot, and with
    /// autoConfigureConnectedAnchor off, connectedAnchor is a point in the towed body's local
    /// space. Bodies named FullUral, or with HarvesterTo in the name, get limited, sprung vertical
    /// travel, pitch within 60 degrees either way and roll within 5. The left tip's car must have a
    /// Rigidbody.
    /// </summary>
    void SetUpJoint(ConfigurableJoint joint)
    {
        
        joint.xMotion = ConfigurableJointMotion.Locked;
        joint.yMotion = ConfigurableJointMotion.Locked;
        joint.zMotion = ConfigurableJointMotion.Locked;

        joint.angularXMotion = ConfigurableJointMotion.Free;
        joint.angularYMotion = ConfigurableJointMotion.Free;
        joint.angularZMotion = ConfigurableJointMotion.Free;

        joint.axis = Vector3.right;
        joint.autoConfigureConnectedAnchor = false;
        joint.connectedAnchor = new Vector3(0.993f, 3.4f, 7.2f);
        joint.secondaryAxis = Vector3.up;
        if (towTipLeft.carToEvacuate.GetComponent<Rigidbody>().name == "FullUral")
        {
            
            joint.connectedAnchor = new Vector3(0f, 0f, 8.96f);
            joint.anchor = new Vector3(0f, -1.99f, 0);
            joint.yMotion = ConfigurableJointMotion.Limited;
            joint.angularXMotion = ConfigurableJointMotion.Limited;
            joint.angularZMotion = ConfigurableJointMotion.Limited;
            joint.yDrive = new JointDrive() { positionSpring = 50, positionDamper = 5 };
            joint.lowAngularXLimit = new SoftJointLimit() { limit = -60 };
            joint.highAngularXLimit = new SoftJointLimit() { limit = 60 };
            joint.angularZLimit = new SoftJointLimit() { limit = 5 };
            joint.enablePreprocessing = false;
           
        }
        else if (towTipLeft.carToEvacuate.GetComponent<Rigidbody>().name.Contains("HarvesterTo"))
        {
            joint.connectedAnchor = new Vector3(0f, 2.34f, 8.2f);
            joint.yMotion = ConfigurableJointMotion.Limited;
            joint.angularXMotion = ConfigurableJointMotion.Limited;
            joint.angularZMotion = ConfigurableJointMotion.Limited;
            joint.yDrive = new JointDrive() { positionSpring = 50, positionDamper = 5 };
            joint.lowAngularXLimit = new SoftJointLimit() { limit = -60 };
            joint.highAngularXLimit = new SoftJointLimit() { limit = 60 };
            joint.angularZLimit = new SoftJointLimit() { limit = 5 };
            joint.enablePreprocessing = false;
        }
       
        Debug.Log(towTipLeft.carToEvacuate.GetComponent<Rigidbody>().name);
        joint.connectedBody = towTipLeft.carToEvacuate.GetComponent<Rigidbody>();
        // Made non-kinematic so physics moves it through the joint.
        joint.connectedBody.isKinematic = false;
    }

    /// <summary>
    /// Relative speed below 7 is ignored. For example, residualTime 100 becomes 70, while 20
    /// becomes 0 and the countdown ends after its current second. damageTimer is reset even when no
    /// timer is active.
    /// </summary>
    private void OnCollisionEnter(Collision collision)
    {
        if (collision.contacts.Length < 1)
            return;
        if (collision.relativeVelocity.magnitude < 7)
        {
            return;
        }
        if (damageTimer > 5)
        {
            damageTimer = 0;
            Debug.Log("Boom");
            if (timer.timerActive)
            {
                if (timer.residualTime > 30)
                {
                    timer.residualTime -= 30;
                }
                else
                {
                    timer.residualTime = 0;
                }

                GameManager.instance.Popup("-30 sec");
            }
        }
    }
}
