/*
 * Moves an orthographic-style camera across the X/Y plane, either by pushing the cursor into a
 * screen edge or by holding the right mouse button and dragging. The position is clamped to the
 * bottomLeft/topRight rectangle. After a frame in which the camera moved, it tells attached UI
 * elements to reposition through Follows. The work runs in LateUpdate, so it happens after other
 * scripts' Update calls in the same frame.
 */
using UnityEngine;

public class CameraDrag : MonoBehaviour
{
	private Vector3 dragOrigin;
	public float dragSpeed = 2;
	/// <summary>
	/// Only x and y are clamped against these two corners; z is never limited.
	/// </summary>
	public Vector3 bottomLeft;
	public Vector3 topRight;
	public UIFollowObject[] uiFolows;
	public SaleUIDisplay saleUI;
	public SelectionController sc;

	[Header("edge")]
	public bool useScreenEdgeInput = true;
	public float screenEdgeBorder = 25f;
	public float screenEdgeMovementSpeed = 3f;
	private Vector2 MouseInput { get { return Input.mousePosition; } }
	private Transform m_Transform;
	public Vector3 desiredMove;
	public bool snapOnClick;
    private void Start()
    {
        //Set component
        m_Transform = transform;
    }

    void LateUpdate()
    {
        // On the frame the right button goes down, the method returns early, so nothing moves and
        // Follows is skipped that frame.
        if (Input.GetMouseButtonDown(1))
        {
            dragOrigin = Input.mousePosition;
            return;
        }
        else if (useScreenEdgeInput)
        {
            desiredMove = new Vector3();

            Rect leftRect = new Rect(0, 0, screenEdgeBorder, Screen.height);
            Rect rightRect = new Rect(Screen.width - screenEdgeBorder, 0, screenEdgeBorder, Screen.height);
            Rect upRect = new Rect(0, Screen.height - screenEdgeBorder, Screen.width, screenEdgeBorder);
            Rect downRect = new Rect(0, 0, Screen.width, screenEdgeBorder);

            // Left wins over right and up over down. In a corner both axes are set. For example,
            // with a 25 px border and a 1920 px width, mouse x 10 gives -1 and x 1900 gives 1.
            desiredMove.x = leftRect.Contains(MouseInput) ? -1 : rightRect.Contains(MouseInput) ? 1 : 0;
            desiredMove.y = upRect.Contains(MouseInput) ? 1 : downRect.Contains(MouseInput) ? -1 : 0;


            if (desiredMove.x != 0 || desiredMove.y != 0)
            {
                desiredMove *= screenEdgeMovementSpeed;
                // With speed 3 and a 0.02 s frame, one edge step is 0.06 units.
                desiredMove *= Time.deltaTime;
                // The move is rotated by the camera's yaw and then converted to local space.
                // Translate in Self space then applies it along those world-aligned, yaw-rotated
                // directions.
                desiredMove = Quaternion.Euler(new Vector3(0f, transform.eulerAngles.y, 0f)) * desiredMove;
                desiredMove = m_Transform.InverseTransformDirection(desiredMove);

                m_Transform.Translate(desiredMove, Space.Self);


                // Clamps each axis separately after the move, so the camera can slide along one
                // bound while it is pinned on the other.
                if (transform.position.x > topRight.x)
                {
                    transform.position = new Vector3(topRight.x, transform.position.y, transform.position.z);
                }
                if (transform.position.y > topRight.y)
                {
                    transform.position = new Vector3(transform.position.x, topRight.y, transform.position.z);
                }
                if (transform.position.x < bottomLeft.x)
                {
                    transform.position = new Vector3(bottomLeft.x, transform.position.y, transform.position.z);
                }
                if (transform.position.y < bottomLeft.y)
                {
                    transform.position = new Vector3(transform.position.x, bottomLeft.y, transform.position.z);
                }
            }
            else if (Input.GetMouseButton(1))
            {
                // Edge scrolling takes priority; dragging is used only when the cursor is away
                // from every edge. The camera moves with the mouse delta in world space.
                Vector3 pos = new Vector3(Input.GetAxis("Mouse X") * dragSpeed, Input.GetAxis("Mouse Y") * dragSpeed, 0); //needs to be 0 for proper movement

                transform.Translate(pos, Space.World);


                if (transform.position.x > topRight.x)
                {
                    transform.position = new Vector3(topRight.x, transform.position.y, transform.position.z);
                }
                if (transform.position.y > topRight.y)
                {
                    transform.position = new Vector3(transform.position.x, topRight.y, transform.position.z);
                }
                if (transform.position.x < bottomLeft.x)
                {
                    transform.position = new Vector3(bottomLeft.x, transform.position.y, transform.position.z);
                }
                if (transform.position.y < bottomLeft.y)
                {
                    transform.position = new Vector3(transform.position.x, bottomLeft.y, transform.position.z);
                }
            }
            else
            {
                // Nothing moved this frame, so Follows is skipped.
                return;
            }
        }

        // Also reached when useScreenEdgeInput is false; then the camera never moves but Follows
        // still runs every frame.
        Follows();

    }


    public void Follows()
    {
        for (int i = 0; i < uiFolows.Length; i++)
        {
            // Unity's object null check skips empty or destroyed entries, but saleUI and sc below
            // must always be assigned.
            if (uiFolows[i])
            {
                uiFolows[i].Follow();
            }
        }

        saleUI.Follow();
        sc.Follow();
    }
}
