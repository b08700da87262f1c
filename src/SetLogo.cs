/*
 * Shows a logo image kept in a local cache folder under persistentDataPath and refreshes it from a
 * media server. Start waits until APIHandler reports IsInitialized. CheckAndDownloadImages then
 * downloads the file named by logoName if it is missing, or checks its Last-Modified header if
 * present. SelectImages loads the cached file into this RawImage and an optional second one, then
 * applies theme-specific position tweaks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;// Image texture
using DG.Tweening;

public class SetLogo : MonoBehaviour
{
    RawImage logo;
    public RawImage logoJackpotWon;
    public APIHandler aInstance;
    public Texture errorLogo;
    string logoHost = "http://storage.example:8001/JackpotMedia/logos/";

    public static string logosFolder = "logos";
    /// <summary>
    /// This is read only after APIHandler is initialised, and it names both the server file and the
    /// cached file.
    /// </summary>
    public static string logoName;
    private string folderPath;

    IEnumerator Start()
    {
        logo = GetComponent<RawImage>();

        folderPath = Application.persistentDataPath + "/" + logosFolder;
        
        yield return new WaitUntil(() => aInstance.IsInitialized);
        StartCoroutine(CheckAndDownloadImages());



    
    }

    IEnumerator CheckAndDownloadImages()
    {
        if (!Directory.Exists(folderPath))
        {
            Directory.CreateDirectory(folderPath);
            // A new folder gets a download here. The file then exists, so the next step also
            // compares it with a HEAD request.
            yield return StartCoroutine(DownloadImage(logoHost, logoName));
        }


        string filePath = Path.Combine(folderPath, logoName);
        if (!File.Exists(filePath))
        {
            yield return StartCoroutine(DownloadImage(logoHost, logoName));
        }

        else
        {
            yield return StartCoroutine(CompareImage(logoHost, logoName));
        }

        // This runs even if the download stopped early, in which case the error texture is shown.
        // It can also run a second time after CompareImage has already applied a refreshed file.
        SelectImages(filePath);
    }

    /// <summary>
    /// Retries every 3 seconds while the request fails, so an unreachable server keeps this
    /// coroutine waiting.
    /// </summary>
    IEnumerator DownloadImage(string url, string imageName)
    {
        string completeUrl = url + imageName;


        using (UnityWebRequest uwr = UnityWebRequestTexture.GetTexture(completeUrl))
        {
            yield return uwr.SendWebRequest();

            if (uwr.result != UnityWebRequest.Result.Success)
            {
                yield return new WaitForSeconds(3);
                // The retry is nested and awaited, so callers resume only after some attempt
                // succeeds or stops on a bad texture.
                yield return StartCoroutine(DownloadImage(url, imageName));
                yield break;
            }
            else
            {
                Texture2D texture = DownloadHandlerTexture.GetContent(uwr);


                // Asegúrate de que la textura sea del formato correcto o conviértela si es necesario
                if (texture == null)
                {
                    Debug.LogError("Error: No se pudo obtener la textura.");
                    yield break;
                }
                // Convertir el formato de la textura si es necesario
                if (texture.format != TextureFormat.RGBA32 && texture.format != TextureFormat.ARGB32)
                {
                    // Textures in any other format are copied pixel by pixel into an RGBA32
                    // texture before PNG encoding.
                    Texture2D newTexture = new Texture2D(texture.width, texture.height, TextureFormat.RGBA32, false);
                    newTexture.SetPixels(texture.GetPixels());
                    newTexture.Apply();
                    texture = newTexture;
                }


                byte[] bytes = texture.EncodeToPNG();

                // Verifica si los bytes se han generado correctamente
                if (bytes == null || bytes.Length == 0)
                {

                    yield break;
                }

                File.WriteAllBytes(Path.Combine(folderPath, imageName), bytes);
            }
        }
    }

    IEnumerator CompareImage(string url, string imageName)
    {
        string completeUrl = url + imageName;
        string localFilePath = Path.Combine(folderPath, imageName);


        using UnityWebRequest headRequest = UnityWebRequest.Head(completeUrl);
        yield return headRequest.SendWebRequest();

        if (headRequest.result != UnityWebRequest.Result.Success)
        {
            yield return new WaitForSeconds(3);
            yield return StartCoroutine(CompareImage(url, imageName));
        }

        string lastModified = headRequest.GetResponseHeader("Last-Modified");
        if (File.Exists(localFilePath))
        {
            DateTime localLastModified = File.GetLastWriteTimeUtc(localFilePath);
            DateTime onlineLastModified;
            // A missing or unparsable Last-Modified header leaves the cached file as it is.
            if (DateTime.TryParse(lastModified, out onlineLastModified))
            {
                // Compares the server time, converted to UTC, with the file's UTC write time.
                // After a refresh the write time is set from the header, so the two can be
                // compared on a later run.
                if (onlineLastModified.ToUniversalTime() != localLastModified)
                {

                    using (UnityWebRequest uwr = UnityWebRequestTexture.GetTexture(completeUrl))
                    {
                        yield return uwr.SendWebRequest();

                        if (uwr.result != UnityWebRequest.Result.Success)
                        {
                            yield return new WaitForSeconds(3);
                            yield return StartCoroutine(CompareImage(url, imageName));
                            yield break;
                        }
                        
                        Texture2D texture = DownloadHandlerTexture.GetContent(uwr);
                        if (texture == null)
                        {
                            Debug.LogError("Error: No se pudo obtener la textura.");
                            yield break;
                        }

                        // Unlike DownloadImage, this path does no format conversion before
                        // encoding.
                        byte[] bytes = texture.EncodeToPNG();
                        if (bytes == null || bytes.Length == 0)
                        {
                            yield break;
                        }

                        File.WriteAllBytes(localFilePath, bytes);



                        if (!string.IsNullOrEmpty(lastModified))
                        {
                            File.SetLastWriteTimeUtc(localFilePath, DateTime.Parse(lastModified));
                        }

                        // Applies the fresh file straight away; CheckAndDownloadImages applies it
                        // again afterwards.
                        SelectImages(localFilePath);
                    }

                }
            }

        }
    }

    private void SelectImages(string filePath)
    {
        if (File.Exists(filePath))
        {
            byte[] imageData = File.ReadAllBytes(filePath);
            // LoadImage resizes this 2x2 placeholder to the dimensions of the decoded image.
            Texture2D texture = new Texture2D(2, 2);
            texture.LoadImage(imageData);
            logo.texture = texture;

            if(logoJackpotWon != null)
            {
                logoJackpotWon.texture = texture;
            }
          

        }
        else
        {
            logo.texture = errorLogo;

            if (logoJackpotWon != null)
            {
                logoJackpotWon.texture = errorLogo;
            }
        }

        // Layout tweaks apply only outside the JackpotWin_Horizontal scene. The oeste theme moves
        // the logo, and lowers it further with three titles; the ruleta theme hides it.
        if (SceneManager.GetActiveScene().name != "JackpotWin_Horizontal")
        {
            if (SetBackground.background == "oeste")
            {
                transform.localPosition = new Vector3(25, 25, -135);
                if (SetJackpot.GetAmountTitles() == 3)
                {
                    transform.localPosition = new Vector3(25, -14, -135);
                }
            }

            else if (SetBackground.background == "ruleta")
            {
                transform.gameObject.SetActive(false);
            }
        }
        
    }
}
