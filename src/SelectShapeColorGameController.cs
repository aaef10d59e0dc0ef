/*
 * Runs a swipe-sorting game. Polygon builds a flat triangle or square mesh, colored with mColor,
 * in Start. The controller spawns one random red, green or blue block at a time and reads a mouse
 * press-and-release as a left or right swipe. It tweens the block off screen with DOTween and then
 * judges the swipe against the previous block. The previous block and its direction (mPrevBlock,
 * mPrevDir) are the state carried from one swipe to the next.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Polygon : MonoBehaviour {
	public enum Shape { 
		TRIANGLE,
		RECTANGLE
	}
	public Shape mShape;
	public Color mColor;
	public Renderer mRenderer;

	/// <summary>
	/// Awake runs during AddComponent, so the mesh components exist before CreateBlock sets the
	/// shape and color. Start runs later and reads those values.
	/// </summary>
	void Awake() {
		gameObject.AddComponent<MeshFilter> ();
		gameObject.AddComponent<MeshRenderer> ();
	}

	void Start () {
		Mesh mesh = GetComponent<MeshFilter>().mesh;
		mRenderer = GetComponent<MeshRenderer> ();
		mesh.Clear();

		// Both meshes are unit sized and centred on the origin. Their vertices are listed
		// clockwise as seen from the camera placed at negative z.
		if (mShape == Shape.TRIANGLE) {
			mesh.vertices = new Vector3[] {
				new Vector3(-0.5f,-0.5f,0),
				new Vector3(0f,0.5f,0),
				new Vector3(0.5f,-0.5f,0)
			};
			mesh.uv = new Vector2[] {
				new Vector2(0,0),
				new Vector2(0.5f,1),
				new Vector2(1,0)
			};
			mesh.triangles = new int[] { 0, 1, 2 };
		} else if (mShape == Shape.RECTANGLE) {
			mesh.vertices = new Vector3[] {
				new Vector3(-0.5f,-0.5f,0),
				new Vector3(-0.5f,0.5f,0),
				new Vector3(0.5f,0.5f,0),
				new Vector3(0.5f,-0.5f,0)
			};
			mesh.uv = new Vector2[] {
				new Vector2(0,0),
				new Vector2(0,1),
				new Vector2(1,1),
				new Vector2(1,0)
			};
			// The quad is made of two triangles that share the diagonal from vertex 0 to vertex 2.
			mesh.triangles = new int[] { 0, 1, 2, 0, 2, 3 };
		}
		mRenderer.material.color = mColor;
	}
}
	
public class SelectShapeColorGameController : GameController {

	public GameObject mShapeBlockPrefab;
	public GameObject mGameLayer;
	public Camera mCamera;
	bool mTouchEnabled;
	Vector2 mTouchStartPos;
	GameObject mCurrentBlock;
	bool mTouchDown;
	GameObject mPrevBlock;
	int mPrevDir;
	Rect mContentRect;
	Color mBackgroundColor;

	void Start () {
		mCamera.enabled = true;
		mBackgroundColor = mCamera.backgroundColor;
		Vector2 viewSize = GameUtils.GetGameViewSize ();
		mCamera.orthographic = true;
		// An orthographic size of half the view height makes the camera show exactly the game
		// view's height in world units.
		mCamera.orthographicSize = viewSize.y * 0.5f;
		mCamera.transform.localPosition = new Vector3(0,0,-100);
		mCamera.nearClipPlane = 0.3f;
		mCamera.farClipPlane = 1000;
		mCamera.transform.localRotation = Quaternion.identity;
	}

	public override void OnGameStart(int gamelevel) {
		base.OnGameStart (gamelevel);
	}

	public override void OnGameStop() {
	}

	public override void OnGamePause() {
	}

	public override void OnGameResume() {
	}

	public override void OnClearLevel() {
		
	}

	public override void OnCreateLevel(int step, GameFactor factor) {
		mContentRect = ((RectTransform)transform).rect;

		mTouchEnabled = true;
		mCurrentBlock = null;
		NextBlock ();
	}

	public void NextBlock() {
		Color[] colors = new Color[3] { new Color(1, 0, 0), new Color(0, 1, 0), new Color(0, 0, 1)};
		// Random.Range(0, 2) excludes 2, so it picks one of the two enum values.
		Polygon.Shape shape = (Polygon.Shape)Random.Range (0, 2);
		Color color = colors [Random.Range (0, colors.Length)];
		mCurrentBlock = CreateBlock (shape, color, new Vector3 (0,0,0));
	}

	void Update () {
		if (!mTouchEnabled || !IsPlaying())
			return;

		if (mCurrentBlock && Input.GetMouseButtonDown (0)) {
			mTouchStartPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
			mTouchDown = true;
		}

		// The release is judged only after a recorded press. A drag of exactly zero on x counts as
		// a right swipe.
		if (mCurrentBlock && mTouchDown && Input.GetMouseButtonUp (0)) {
			Vector2 pos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
			Vector2 diff = pos - mTouchStartPos;
			if (diff.x < 0) {
				SwipeBlock (-1);
			} else {
				SwipeBlock (1);
			}
			mTouchDown = false;
		}
	}

	/// <summary>
	/// The first block always counts as correct. A block that shares the previous block's shape or
	/// color must go the same way, and one that differs in both must go the opposite way. For
	/// example, after a red triangle swiped left, a red square must go left and a blue square must
	/// go right.
	/// </summary>
	bool CheckSamePropertyBlock(GameObject prev, int prevdir, GameObject current, int currentdir) {
		if (prev == null)
			return true;
		Polygon prevPoly = prev.GetComponent<Polygon> ();
		Polygon currentPoly = current.GetComponent<Polygon> ();
		if (prevPoly.mShape == currentPoly.mShape || prevPoly.mColor == currentPoly.mColor) {
			if (prevdir == currentdir)
				return true;
		}
		if (prevPoly.mShape != currentPoly.mShape && prevPoly.mColor != currentPoly.mColor) {
			if (prevdir != currentdir)
				return true;
		}
		return false;
	}

	void SwipeBlock(int dir) {
		// Touch stays off until the tween finishes, so no second swipe can start while a block is
		// moving.
		mTouchEnabled = false;
		Rect rect = ((RectTransform)transform).rect;
		if (dir == -1)
			mCurrentBlock.transform.DOMove (new Vector3 (mCurrentBlock.transform.position.x - rect.width, mCurrentBlock.transform.position.y, 0), 0.6f)
				.OnComplete (() => {
				OnBlockSwipeComplete(dir);
			}
			);
		else
			mCurrentBlock.transform.DOMove (new Vector3 (mCurrentBlock.transform.position.x + rect.width, mCurrentBlock.transform.position.y, 0), 0.6f)
				.OnComplete (() => {
				OnBlockSwipeComplete(dir);
			}
			);
	}

	void OnBlockSwipeComplete(int dir) {
		bool correct = CheckSamePropertyBlock (mPrevBlock, mPrevDir, mCurrentBlock, dir);

		// The older block is destroyed only now. The block that just finished moving stays as the
		// comparison for the next swipe.
		if (mPrevBlock)
			Destroy (mPrevBlock);

		mPrevBlock = mCurrentBlock;
		mPrevDir = dir;

		if (correct) {
			AddScore (10);
		} else {
			AddScore (-10);
			WrongAnswerAction ();
		}

		NextBlock ();

		// Touch is re-enabled only after the next block exists.
		mTouchEnabled = true;
	}

	GameObject CreateBlock(Polygon.Shape shape, Color color, Vector3 pos) {
		GameObject blockObj = Instantiate (mShapeBlockPrefab, pos, Quaternion.identity, mGameLayer.transform);
		blockObj.AddComponent<Polygon> ();
		Polygon poly = blockObj.GetComponent<Polygon> ();
		poly.mShape = shape;
		poly.mColor = color;
		blockObj.transform.localPosition = pos;
		return blockObj;
	}

	void WrongAnswerAction() {
		// Flashes the camera background to the wrong color for 0.2s and then restores the color
		// captured in Start.
		Sequence seq = DOTween.Sequence ();
		seq.AppendCallback (() => {
			mCamera.backgroundColor = GameConfig.gWrongBgColor;
		});
		seq.AppendInterval (0.2f);
		seq.AppendCallback (() => {
			mCamera.backgroundColor = mBackgroundColor;
		});
		seq.Play ();
	}
}
