/*
 * Declares Encryption in the Data namespace as a class with no members.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Security.Cryptography;

namespace Data
{
    public class Encryption
    {
    }
}
