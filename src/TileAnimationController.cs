/*
 * Fades a material's alpha between startAlpha and finishAlpha by 0.08 per frame. By default Update
 * fades in and stays enabled. With animated off it snaps to finishAlpha and disables itself.
 * fadeOut starts at finishAlpha, falls to startAlpha, then destroys the parent, or itself if there
 * is no parent.
 */
using System;
using UnityEngine;

[Serializable]
public class TileAnimationController : MonoBehaviour {

	private bool mIsFadingOut;
	private float mCoef;
	private float mStartAlpha = 0;
	private float mFinishAlpha = 0.5f;
	private bool mAnimated = true;
	
	public virtual void Start () {
		mCoef = 0.08f;
	}
	
	public virtual void Update () {
		Color color;
		
		if(mIsFadingOut)
		{			
			color = this.renderer.material.color;
			// With the defaults, 0.5 ÷ 0.08 = 6.25, so a fade takes seven frames before the clamp.
			color.a -= mCoef;
			this.renderer.material.color = color;
			
			if(this.renderer.material.color.a <= mStartAlpha)
			{
				color = this.renderer.material.color;
				color.a = mStartAlpha;
				this.renderer.material.color = color;
				
				mIsFadingOut = false;
				
				if(this.gameObject.transform.parent)
					Destroy(this.gameObject.transform.parent.gameObject);
				else
					Destroy(this.gameObject);
				
				enabled = false;
			}
		}
		else
		if(!mAnimated)
		{
			color = this.renderer.material.color;
			color.a = mFinishAlpha;
			this.renderer.material.color = color;
			
			enabled = false;
		}
		else 
		{
			color = this.renderer.material.color;
			color.a += mCoef;
			this.renderer.material.color = color;
			
			// The clamp leaves the component enabled, so this branch re-adds and re-clamps every
			// frame.
			if(this.renderer.material.color.a >= mFinishAlpha)
			{
				color = this.renderer.material.color;
				color.a = mFinishAlpha;
				this.renderer.material.color = color;
				
				mIsFadingOut = false;
			}
		}
	}
	
	public virtual void fadeOut ()
	{
		enabled = true;
		Color color = this.renderer.material.color;
		color.a = mFinishAlpha;
		this.renderer.material.color = color;
		
		mIsFadingOut = true;
	}

	/// <summary>
	/// Only resets alpha. The rise happens in Update, and only while the component is enabled.
	/// </summary>
	public virtual void fadeIn ()
	{
		Color color = this.renderer.material.color;
		color.a = mStartAlpha;
		this.renderer.material.color = color;
		
		mIsFadingOut = false;
	}

	public virtual float startAlpha {
		get { return mStartAlpha; }
		set { mStartAlpha = value; }
	}
	
	public virtual float finishAlpha {
		get { return mFinishAlpha; }
		set { mFinishAlpha = value; }
	}
	
	public virtual bool animated {
		get { return mAnimated; }
		set { mAnimated = value; }
	}
}
