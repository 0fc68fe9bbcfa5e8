/*
 * A placeholder behaviour whose start, update and main hooks all do nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class ButtonEffect : MonoBehaviour
{
  public ButtonEffect ()
  {
  }

  public virtual  void Start ()
  {
  }

  public virtual  void Update ()
  {
  }

  public virtual  void Main ()
  {
  }

}
