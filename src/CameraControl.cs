/*
 * Frames the active targets inside a viewport marked by two UI transforms instead of the whole
 * screen. FindAveragePosition builds padded bounds of the active targets and gives a rig position
 * and an orthographic size scaled by the viewport multipliers. The child camera is then offset
 * locally, so the point at the screen centre shows at the viewport centre. Start applies this
 * instantly, and each level-up reapplies it with one-second tweens.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CameraControl : MonoBehaviour
{
    public float m_DampTime = 0.2f; // Approximate time for the camera to refocus.
    public float m_ScreenEdgeBuffer = 4f; // Space between the top/bottom most target and the screen edge.
    public float m_MinSize = 6.5f; // The smallest orthographic size the camera can be.
	public Transform[] m_Targets; // All the targets the camera needs to encompass.

	private Camera m_Camera;
	private Vector3 m_DesiredPosition;
	private float m_DesiredSize;

	public Transform m_TopLeftViewport;
	public Transform m_BottomRightViewport;

	/// <summary>
	/// Marker distance divided by the canvas pixel size. Markers 800 apart on a canvas 1600 high
	/// give 0.5, which doubles the needed size.
	/// </summary>
	private float m_ViewportYMultiplier;
	private float m_ViewportXMultiplier;

	public CanvasScaler m_CanvasScaler;
	public Canvas m_Canvas;

	private Vector3 m_ScreenCenter;
	private Vector3 m_ViewportCenter;

	private float minX, maxX, minY, maxY;
	private Vector3 w1, w2;

    private void Awake()
    {
        m_Camera = GetComponentInChildren<Camera>();

		m_ViewportYMultiplier = Mathf.Abs(m_BottomRightViewport.position.y - m_TopLeftViewport.position.y) / m_Canvas.pixelRect.height;
		m_ViewportXMultiplier = Mathf.Abs(m_BottomRightViewport.position.x - m_TopLeftViewport.position.x) / m_Canvas.pixelRect.width;

		m_ScreenCenter = new Vector3(m_Canvas.pixelRect.width / 2, m_Canvas.pixelRect.height / 2, 0);
		// Midpoint of the two markers, later passed to ScreenToWorldPoint as a screen point.
		m_ViewportCenter = new Vector3(
			                    m_TopLeftViewport.position.x + (m_BottomRightViewport.position.x - m_TopLeftViewport.position.x) / 2,
			                    m_BottomRightViewport.position.y + (m_TopLeftViewport.position.y - m_BottomRightViewport.position.y) / 2,
			                    0);

    }

    void Start()
    {
		SetupCameraInstant ();
    }
		
	private void SetupCamera()
	{
		FindAveragePosition();

		DOTween.Kill (m_Camera);
		DOTween.Kill (transform);

		transform.DOMove(m_DesiredPosition, 1f);
		// The offset is recomputed only after the zoom ends, because ScreenToWorldPoint depends on
		// the orthographic size.
		m_Camera.DOOrthoSize(m_DesiredSize, 1f).OnComplete(() =>
			{
				AdjustCameraPosToViewport();
			});
	}

	private void SetupCameraInstant()
	{
		FindAveragePosition();

		transform.position = m_DesiredPosition;
		m_Camera.orthographicSize = m_DesiredSize;
		w1 = m_Camera.ScreenToWorldPoint(m_ScreenCenter);
		w2 = m_Camera.ScreenToWorldPoint(m_ViewportCenter);
		// Shifts the child camera by the world gap between the screen-centre and viewport-centre
		// points, so the rig position appears at the viewport centre.
		m_Camera.transform.localPosition = new Vector3(	-(w2.x - w1.x), -(w2.y - w1.y),	-10);
	}

	void OnEnable()
	{
		LevelManager.OnLevelUp += LevelManager_OnLevelUp;
	}

	void OnDisable()
	{
		LevelManager.OnLevelUp -= LevelManager_OnLevelUp;
	}

	void LevelManager_OnLevelUp (int currentLevel)
	{
		// Invoke defers the setup to a later frame, so targets toggled by other level-up handlers
		// in this frame are counted.
		Invoke("SetupCamera", 0.001f);
	}


	private void FindAveragePosition ()
	{
		minX = Mathf.Infinity;
		maxX = Mathf.NegativeInfinity;
		minY = Mathf.Infinity;
		maxY = Mathf.NegativeInfinity;

		// Inactive targets are skipped, and each active one widens the bounds by 17 units on every
		// side.
		foreach (Transform t in m_Targets)
		{
			if (!t.gameObject.activeSelf)
				continue;

			//some magic - so that the camera won't go too close to borders, because card frame are too long
			if (t.position.x - 17 < minX)
				minX = t.position.x - 17;
			if (t.position.x + 17 > maxX)
				maxX = t.position.x + 17;
			if (t.position.y - 17 < minY)
				minY = t.position.y - 17;
			if (t.position.y + 17 > maxY)
				maxY = t.position.y + 17;
		}

		m_DesiredPosition = new Vector3 ((maxX+minX)/2, (maxY+minY)/2, -10);
		// The size is the larger of half the height and half the width over the aspect, each
		// divided by its multiplier. Bounds 40 high with multiplier 0.5 need size 40.
		m_DesiredSize = (maxY-minY)/2 /m_ViewportYMultiplier;
		m_DesiredSize = Mathf.Max (m_DesiredSize, (maxX - minX) / 2 / m_Camera.aspect /m_ViewportXMultiplier);
	}

    /// <summary>
    /// Uses m_DesiredPosition, so FindAveragePosition must run first. The size is the largest
    /// target offset plus m_ScreenEdgeBuffer, horizontal offsets divided by aspect, and never below
    /// m_MinSize.
    /// </summary>
    private float FindRequiredSize()
    {
		Vector3 desiredLocalPos = transform.InverseTransformPoint(m_DesiredPosition);
		float requiredSize = 0f; 

        for (int i = 0; i < m_Targets.Length; i++)
        {
			if (!m_Targets[i].gameObject.activeSelf)
				continue;

            Vector3 targetLocalPos = transform.InverseTransformPoint(m_Targets[i].position);
            Vector3 desiredPosToTarget = targetLocalPos - desiredLocalPos;

			requiredSize = Mathf.Max(requiredSize, Mathf.Abs(desiredPosToTarget.y)	+ m_ScreenEdgeBuffer);

            requiredSize = Mathf.Max(requiredSize, (Mathf.Abs(desiredPosToTarget.x) + m_ScreenEdgeBuffer) / m_Camera.aspect);
        }

        requiredSize = Mathf.Max(requiredSize, m_MinSize);

        return requiredSize;
    }


	/// <summary>
	/// Places the rig at once using FindRequiredSize, with no viewport offset on the child camera.
	/// </summary>
	public void SetStartPositionAndSize ()
	{
		FindAveragePosition ();

		transform.position = m_DesiredPosition;
		m_Camera.orthographicSize = FindRequiredSize ();
	}

	private void AdjustCameraPosToViewport()
	{
		w1 = m_Camera.ScreenToWorldPoint(m_ScreenCenter);
		w2 = m_Camera.ScreenToWorldPoint(m_ViewportCenter);

		m_Camera.transform.DOLocalMove(new Vector3(	-(w2.x - w1.x), -(w2.y - w1.y),	-10), 1f);
	}
}
