/*
 * Gives a string-to-string dictionary its own serializable class name.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[System.Serializable] public class Dict : Dictionary<string, string> {}
