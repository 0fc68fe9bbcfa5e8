using System;
using UnityEngine;

[Serializable]
public class TileAnimationController : MonoBehaviour {

	private bool mIsFadeIn;
	private float mCoef;
	private float mStartAlpha = 0;
	private float mFinishAlpha = 0.5f;
	private bool mAnimated = true;
	
	public virtual void Start () {
		// Alpha changes by 0.08 per frame, so going from 0 to 0.5 takes about 7 frames.
		mCoef = 0.08f;
	}
	
	public virtual void Update () {
		float num;
		Color color;
		
		// Despite its name, this flag marks a fade-out in progress.
		if(mIsFadeIn)
		{			
			num = this.renderer.material.color.a - mCoef;
			color = this.renderer.material.color;
			color.a = num;
			this.renderer.material.color = color;
			
			if(this.renderer.material.color.a <= mStartAlpha)
			{
				float num2 = mStartAlpha;
				Color color2 = this.renderer.material.color;
				color2.a = num2;
				this.renderer.material.color = color2;
				
				mIsFadeIn = false;
				
				// Destroys the parent when there is one, so the whole highlight object goes, not
				// only this renderer.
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
			float num3 = mFinishAlpha;
			Color color3 = this.renderer.material.color;
			color3.a = num3;
			this.renderer.material.color = color3;
			
			enabled = false;
		}
		else 
		{
			num= this.renderer.material.color.a + mCoef;
			color = this.renderer.material.color;
			color.a = num;
			this.renderer.material.color = color;
			
			if(this.renderer.material.color.a >= mFinishAlpha)
			{
				float num2 = mFinishAlpha;
				Color color2 = this.renderer.material.color;
				color2.a = num2;
				this.renderer.material.color = color2;
				
				mIsFadeIn = false;
			}
		}
	}
	
	public virtual void fadeOut ()
	{
		enabled = true;
		float num = mFinishAlpha;
		Color color = this.renderer.material.color;
		color.a = num;
		this.renderer.material.color = color;
		
		// Starts from the finish alpha so the fade-out always takes the full number of steps.
		mIsFadeIn = true;
	}

	public virtual void fadeIn ()
	{
		float num = mStartAlpha;
		Color color = this.renderer.material.color;
		color.a = num;
		this.renderer.material.color = color;
		
		mIsFadeIn = false;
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
