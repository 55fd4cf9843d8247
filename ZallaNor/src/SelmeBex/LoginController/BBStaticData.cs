/*
 * Gathers static helpers and settings shared across scenes, used without any instance. Some
 * helpers store results in PlayerPrefs, such as a country code found by IP lookup and a platform
 * tag, for other code to read later. The texture helpers turn images into base64 PNG strings and
 * back, crop and rescale pixels on the CPU, and load flag textures from Resources by country code.
 * Two coroutines contact web services; the mail one does all its network work before its only
 * yield.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Net;
using System.Text;
using System.Linq;

namespace SelmeBex.LoginController
{
    public class BBStaticData : MonoBehaviour
    {
        public enum GameRoundType
        {
            SingleRound,
            MultipleRound
        };

        /// <summary>
        /// The static setup values keep their state across scene loads, because they belong to the
        /// type and not to a scene object.
        /// </summary>
        public static int activePlayersNumber = 4;
        public static GameRoundType gameRoundType = GameRoundType.SingleRound;

        /// <summary>
        /// A constant name for the saved avatar image, kept here so every user spells it the same
        /// way.
        /// </summary>
        public const string tmpMacImageSaved = "avatarImage";

        public static bool ToggleSimulateJackPotAtStart = false;

        


        /// <summary>
        /// Values below 10 are rounded to a whole number with no separators, for example 7.6 gives
        /// "8". Values of 10 or more get group separators in the current culture, for example
        /// 12345.4 gives "12,345". Negative values fall in the first branch, so -1234 gives
        /// "-1234".
        /// </summary>
        public static string getCashValueFromFloat(float value)
        {
            string result = string.Empty;

            if (value < 10)
            {
                result = string.Format("{0:0}", value);
            }
            else
            {
                result = string.Format("{0:0,0}", value);
            }

            return result;
        }

        public static Texture2D getImageFromCountryCode(string code)
        {
            Texture2D retValue;

            string current = code;

            // "XX" is the fallback that GetCountryCodeViaIP stores, so an unknown country and an
            // empty code both load the NULL resource. A code with no matching resource makes the
            // as-cast return null.
            if (current.Length == 0 || current == "XX")
            {
                retValue = Resources.Load("NULL") as Texture2D;
            }
            else
            {
                retValue = Resources.Load(current) as Texture2D;
            }            

            return retValue;
        }


        /// <summary>
        /// Coroutine that stores a two-letter country code in the "countryCode" preference, or "XX"
        /// when the request reports an error, does not finish within 8 seconds or has no country.
        /// </summary>
        public static IEnumerator GetCountryCodeViaIP()
        {
            string countryCode = "XX";
            string url = "https://ipinfo.io/json";

            WWW www = new WWW(url);

            // The 8-second timeout is measured in game time and checked only at each 0.2-second
            // poll, so it can overrun by up to one poll.
            float startTime = Time.time;

            while (!www.isDone)
            {

                // Stops waiting early when the request reports an error or the timeout has passed.
                // The check below then treats both cases as failure.
                if (www.error != null || (Time.time - startTime) > 8.0f)
                {
                    break;
                }

                yield return new WaitForSeconds(0.2f);
            }

            // A request that timed out is still not done, so it is stored as "XX" just like an
            // error.
            if (www.error != null || !www.isDone)
            {
                Debug.Log(www.error);
                countryCode = "XX";
                PlayerPrefs.SetString("countryCode", countryCode);

            }
            else
            {
                // Assumes the JSON looks like "country": "IT". The index of the word, plus 7 for
                // the word, 1 for the quote, 1 for the colon, 1 for the space and 1 for the
                // opening quote, gives +11, the first letter of the code. No such word gives "XX".
                countryCode = www.text.IndexOf("country") < 0 ? "XX" : www.text.Substring(www.text.IndexOf("country") + 11, 2);

                if (countryCode.Length == 2)
                {
                    PlayerPrefs.SetString("countryCode", countryCode);
                }
                else
                {
                    PlayerPrefs.SetString("countryCode", "XX");
                }
            }

            Debug.Log("CountryCode from IP: " + countryCode);
        }



        /// <summary>
        /// Pairs with getSpriteFromBytes: the texture is encoded as PNG and then as base64, so it
        /// can be kept in a string. EncodeToPNG needs a readable texture.
        /// </summary>
        public static string getStringByteFromTexture(Texture2D tex)
        {
            byte[] dumpImg = tex.EncodeToPNG();

            string _base64img = System.Convert.ToBase64String(dumpImg);

            return _base64img;
        }

        public static Sprite getSpriteFromBytes(string bArray)
        {
            Sprite s = null;
            // The 1x1 size is only a placeholder, because LoadImage resizes the texture to the
            // decoded image.
            Texture2D texslices = new Texture2D(1, 1, TextureFormat.ARGB32, false);
            texslices.LoadImage(System.Convert.FromBase64String(bArray));
            // The sprite covers the whole texture and its pivot is at the centre.
            s = Sprite.Create(texslices, new Rect(0, 0, texslices.width, texslices.height), new Vector2(0.5f, 0.5f));

            return s;
        }


        /// <summary>
        /// The true argument also takes in inactive children and the object itself, so hidden parts
        /// are switched too.
        /// </summary>
        public static void setMeshRenderer(GameObject _go, bool wantEnabled)
        {
            MeshRenderer[] renderers = _go.GetComponentsInChildren<MeshRenderer>(true);

            foreach (MeshRenderer mr in renderers)
            {
                mr.enabled = wantEnabled;
            }
        }


        #region 3 sendMailManually & ConvertHexToString & CalculateTexture & ScaleTexture
        /// <summary>
        /// The request stream and the response are both waited for synchronously on the coroutine's
        /// first step, so that frame blocks until the server answers. The response text is only
        /// logged.
        /// </summary>
        public static IEnumerator sendEMailManually(string _mail, string subject, string body)
        {
            string from = "game-maker@mailer.example";
            string mailSubject = subject;
            string msg = body;
            



            string url = "http://www.mailer.example/_newapps/bbemail/bbsendmail.php";
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
            string postData = "mailto=" + Uri.EscapeDataString(_mail);
            postData += "&mailfrom=" + Uri.EscapeDataString(from);
            postData += "&mailreplyto=" + Uri.EscapeDataString(from);
            postData += "&mailsubject=" + Uri.EscapeDataString(mailSubject);
            postData += "&mailmessage=" + Uri.EscapeDataString(msg);
            
            // ASCII encoding loses nothing here, because EscapeDataString has already
            // percent-encoded every non-ASCII character.
            byte[] send = Encoding.ASCII.GetBytes(postData);
            req.Method = "POST";
            req.ContentType = "application/x-www-form-urlencoded";
            req.ContentLength = send.Length;

            using (Stream sout = req.GetRequestStream())
            {
                sout.Write(send, 0, send.Length);
            }
            string result;
            using (HttpWebResponse res = (HttpWebResponse)req.GetResponse())
            using (StreamReader reader = new StreamReader(res.GetResponseStream()))
            {
                result = reader.ReadToEnd();
            }
            Debug.Log("sendEMailManually: " + result);

            yield break;
        }


        /// <summary>
        ///Converts Sting to Hex string
        /// </summary>
        /// <param name="asciiString">String to convert</param>
        /// <returns></returns>
        public static string ConvertStringToHex(string asciiString)
        {
            string hex = string.Empty;

            foreach (char c in asciiString)
            {
                int tmp = c;
                // Each character becomes its code in lowercase hex, with at least two digits, for
                // example "Hi" gives "4869". A code above 0xFF gives more digits, for example
                // 0x20AC gives "20ac", which ConvertHexToString would read back as two characters.
                hex += string.Format("{0:x2}", Convert.ToUInt32(tmp.ToString()));
            }

            return hex;
        }

        /// <summary>
        /// Converts Hex to string
        /// </summary>
        /// <param name="HexValue">Hex string to convert</param>
        /// <returns></returns>
        public static string ConvertHexToString(string HexValue)
        {
            string StrValue = string.Empty;

            // Takes two hex digits per character, for example "4869" gives 'H' and then 'i'. With
            // an odd length, the last Substring(0, 2) throws ArgumentOutOfRangeException.
            while (HexValue.Length > 0)
            {
                StrValue += System.Convert.ToChar(System.Convert.ToUInt32(HexValue.Substring(0, 2), 16)).ToString();
                HexValue = HexValue.Substring(2, HexValue.Length - 2);
            }
            return StrValue;
        }

        /// <summary>
        /// Copies a disc of radius r centred at (cx, cy) into a new texture and makes the square
        /// corners around it transparent. The Texture2D constructor takes the width first, so h
        /// becomes the width.
        /// </summary>
        public static Texture2D CalculateTexture(int h, int w, float r, float cx, float cy, Texture2D sourceTex)
        {
            Texture2D newTexture = new Texture2D(h, w);
            // The loops cover the square from cx - r to cx + r. For example, r = 50 and cx = 100
            // give x from 50 to 149, which is written to columns 0 to 99.
            for (int x = (int)(cx - r); x < cx + r; x++)
            {
                for (int y = (int)(cy - r); y < cy + r; y++)
                {
                    // l'equazione del cerchio è (x-a)^2 + (y-b)^2 = r^2
                    // io assumo che (x-a)^2 + (y-b)^2 <= r^2 faccia parte del cerchio
                    // dove a e b sono il punto centrale del cerchio, quindi il punto x e y
                    float ai = x - cx;
                    float bi = y - cy;
                    float d = Mathf.Sqrt(ai * ai + bi * bi);

                    // A pixel whose distance from the centre is at most r counts as inside. For
                    // example, with r = 50, the offset (30, 40) gives d = 50 and is kept.
                    if (d <= r)
                    {
                        newTexture.SetPixel(x - (int)(cx - r), y - (int)(cy - r), sourceTex.GetPixel(x, y));
                    }
                    else
                    {
                        // nel mio caso il colore non usato lo metto trasparente... se la tua texture lo supporta...
                        newTexture.SetPixel(x - (int)(cx - r), y - (int)(cy - r), Color.clear);
                    }

                }
            }
            // Apply uploads the SetPixel changes; without it the texture would render unchanged.
            newTexture.Apply();

            return newTexture;
        }

        /// <summary>
        /// Nearest-free resize: each target pixel samples the source bilinearly at normalised
        /// coordinates. The result has the source's format and no mipmaps.
        /// </summary>
        public static Texture2D ScaleTexture(Texture2D source, int targetWidth, int targetHeight)
        {
            Texture2D result = new Texture2D(targetWidth, targetHeight, source.format, false);
            for (int i = 0; i < result.height; ++i)
            {
                for (int j = 0; j < result.width; ++j)
                {
                    // For a target width of 4, u is 0, 0.25, 0.5 and 0.75, so sampling starts at
                    // the left edge and never reaches u = 1.
                    Color newColor = source.GetPixelBilinear((float)j / (float)result.width, (float)i / (float)result.height);
                    result.SetPixel(j, i, newColor);
                }
            }
            result.Apply();
            return result;
        }



        #endregion 3 sendMailManually & ConvertHexToString & CalculateTexture & ScaleTexture

        #region setPlayerPlatform
        /// <summary>
        /// Stores a short platform tag under Player_Platform. The three Windows Store architectures
        /// share "[WIN8]", the macOS editor and player share "[MAC]", and the Windows editor is
        /// "[DEV]".
        /// </summary>
        public static void SetPlayerPlatform()
        {
            string playerPlatform = string.Empty;

            if (Application.platform == RuntimePlatform.Android)
            {
                playerPlatform = "[AND]";
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                playerPlatform = "[IOS]";
            }
            else if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                playerPlatform = "[DEV]";
            }
            else if (Application.platform == RuntimePlatform.OSXPlayer)
            {
                playerPlatform = "[MAC]";
            }
            else if (Application.platform == RuntimePlatform.WSAPlayerARM)
            {
                playerPlatform = "[WIN8]";
            }
            else if (Application.platform == RuntimePlatform.WSAPlayerX64)
            {
                playerPlatform = "[WIN8]";
            }
            else if (Application.platform == RuntimePlatform.WSAPlayerX86)
            {
                playerPlatform = "[WIN8]";
            }
            else if (Application.platform == RuntimePlatform.WindowsPlayer)
            {
                playerPlatform = "[WIN]";
            }
            else if (Application.platform == RuntimePlatform.LinuxPlayer)
            {
                playerPlatform = "[LNX]";
            }
            else if (Application.platform == RuntimePlatform.OSXEditor)
            {
                playerPlatform = "[MAC]";
            }
            else
            {
                // Any platform not tested above, such as the Linux editor or WebGL, is stored as
                // "[???]".
                playerPlatform = "[???]";
            }

            PlayerPrefs.SetString("Player_Platform", playerPlatform);

        }
        #endregion
    }
}
