/*
 * Provides one method that returns the given string unchanged.
 */
using UnityEngine;
using System.Security.Cryptography;
public static class IdentityHelper
{
    public static string Identity(string value)
    {
        return value;
    }
}
