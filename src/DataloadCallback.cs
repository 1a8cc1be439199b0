/*
 * Declares a callback that takes an ExternalData record and a Unity object.
 */
using System;
using System.Security.Cryptography;
using UnityEngine;

public delegate void DataloadCallback(ExternalData ed, UnityEngine.Object asset);
