/*
 * Wraps one 3D memory block: whether it is currently hidden, whether it belongs to the set to
 * remember, a board index, and the colours of its body and of its ColorFace child.
 */
using DG.Tweening;
using UnityEngine;

public class MemoryBlock : MonoBehaviour
{
    Vector3 mIndex = new Vector3();

    Renderer mFaceRenderer;
    Renderer mRenderer;
    GameObject mColorFace;
    bool mHidden = false;
    bool mMemory = false;
    Animator mAnimator;

    void Awake()
    {
        // Requires a child named ColorFace with a Renderer, plus an Animator and a Renderer on
        // this object.
        mColorFace = transform.Find("ColorFace").gameObject;
        mAnimator = GetComponent<Animator>();
        mFaceRenderer = mColorFace.GetComponent<Renderer>();
        mRenderer = GetComponent<Renderer>();
    }

    public bool hidden
    {
        set
        {
            mHidden = value;
            // Hiding both drives the animator's hidden flag and deactivates the coloured face.
            mAnimator.SetBool("hidden", value);
            mColorFace.SetActive(!value);
        }
        get { return mHidden; }
    }
    
    public bool memory
    {
        set { mMemory = value; }
        get { return mMemory; }
    }

    public Vector3 index
    {
        set { mIndex = value; }
        get { return mIndex; }
    }

    public Color color
    {
        set
        {
            // Renderer.material gives this renderer its own material instance, so the colour
            // change affects only this block.
            mRenderer.material.color = value;
        }
        get
        {
            return mRenderer.material.color;
        }
    }

    public Color faceColor
    {
        set
        {
            mFaceRenderer.material.color = value;
        }
        get
        {
            return mFaceRenderer.material.color;
        }
    }
}
