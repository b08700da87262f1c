/*
 * Builds the jackpot title frames, one for each custom value the server supplied, each with a
 * frame image and theme fonts. Start fills the lookup tables, picks the theme font list named by
 * framesFolder, and starts CheckAndDownloadImages. That coroutine caches four frame PNGs in a
 * folder named after the theme, then calls SelectImages to instantiate and dress each frame.
 * AdjustPositionFrames then turns off the vertical layout and lets each FrameController place
 * itself. The static staging flag and customFramesValue outlive scene loads, and UpdateSequence
 * clears them before reloading the titles scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using TMPro;



public class StageTitles : MonoBehaviour
{
    private int amountTitles;
    /// <summary>
    /// The four download links are in the same order as images, so imageLinks[i] is saved as
    /// images[i] plus ".png".
    /// </summary>
    private string[] imageLinks;
    private Texture texture;
    private TMP_FontAsset frameValueFont;
    public Material fixBlackLinesMaterial;

    

    private string framesURL = "http://storage.example:8001/JackpotMedia/frames/";
    /// <summary>
    /// Index n-1 holds the frame for custom value n; for example, a value of 3 uses
    /// minor_frame.png.
    /// </summary>
    private string[] images = new string[] { "grand_frame", "major_frame", "minor_frame", "mini_frame" };


    // list that store gameobjects for every title in jackpot
    public List<GameObject> titles = new List<GameObject>();
    /// <summary>
    /// Maps a custom value, as text, to the frame's type name. Only keys 1 to 4 exist, so any other
    /// value throws in SelectImages.
    /// </summary>
    Dictionary<string, string> jackpotNames = new Dictionary<string, string>();

    [Header("Fonts:")]
    [SerializeField] public List<TMP_FontAsset> defaultFontList = new List<TMP_FontAsset>();
    public List<TMP_FontAsset> desiertoFontList = new List<TMP_FontAsset>();
    public List<TMP_FontAsset> vegasFontList = new List<TMP_FontAsset>();
    public List<TMP_FontAsset> inviernoFontList = new List<TMP_FontAsset>();
    public List<TMP_FontAsset> deporteFontList = new List<TMP_FontAsset>();
    public List<TMP_FontAsset> oesteFontList = new List<TMP_FontAsset>();
    public List<TMP_FontAsset> zeusFontList = new List<TMP_FontAsset>();
    public List<TMP_FontAsset> ruletaFontList = new List<TMP_FontAsset>();

    /// <summary>
    /// Keyed by theme name. framesFolder must be one of these eight keys, or Start throws when it
    /// picks fonts.
    /// </summary>
    Dictionary<string, List<TMP_FontAsset>> dictionaryFonts = new Dictionary<string, List<TMP_FontAsset>>();
    /// <summary>
    /// This stays empty unless Start picks a theme, yet SelectImages reads its first entry for
    /// every frame.
    /// </summary>
    List<TMP_FontAsset> currentFontList = new List<TMP_FontAsset>();




    /// <summary>
    /// This is static, so once a titles scene has picked fonts, later loads skip that choice until
    /// something sets it back to true, as UpdateSequence does.
    /// </summary>
    public static bool staging = true;
    public static string framesFolder = "default";
    /// <summary>
    /// Static, and rebuilt in each Start from persistentDataPath and framesFolder.
    /// </summary>
    private static string folderPath;


    /// <summary>
    /// Server-supplied frame values, each expected to be 1 to 4. Start sorts them in place, so [3,
    /// 1] becomes [1, 3] and frames are built in ascending order.
    /// </summary>
    public static List<int> customFramesValue = new List<int> {};
    List<FrameController> frameList = new List<FrameController>();
    VerticalLayoutGroup verticalLayoutGroup;




    void Start()
    {
        // Must run before the downloads because each link embeds framesFolder.
        SetImageLinks();

        folderPath = Application.persistentDataPath + "/" + framesFolder;

        jackpotNames.Add("1", "super-jackpot");
        jackpotNames.Add("2", "jackpot-banca");
        jackpotNames.Add("3", "mini-jackpot");
        jackpotNames.Add("4", "banking-jackpot");




        dictionaryFonts.Add("default", defaultFontList);
        dictionaryFonts.Add("desierto", desiertoFontList);
        dictionaryFonts.Add("vegas", vegasFontList);
        dictionaryFonts.Add("invierno", inviernoFontList);
        dictionaryFonts.Add("deporte", deporteFontList);
        dictionaryFonts.Add("oeste", oesteFontList);
        dictionaryFonts.Add("zeus", zeusFontList);
        dictionaryFonts.Add("ruleta", ruletaFontList);


        amountTitles = SetJackpot.GetAmountTitles();


        // Fonts are chosen once the server sent a custom value, even when links share a type and
        // there are fewer values than titles.
        if (customFramesValue.Count > 0)
        {
            customFramesValue.Sort();

            // With amountTitles at zero no fonts are chosen, and SelectImages builds no frames.
            if (amountTitles != 0 && staging)
            {
                currentFontList = dictionaryFonts[framesFolder];
                // The last font of the theme list, used as the value font when the list holds more
                // than two.
                frameValueFont = currentFontList[^1];
                staging = false;
            }
        }
        
        StartCoroutine(CheckAndDownloadImages());

        verticalLayoutGroup = GetComponent<VerticalLayoutGroup>();
        frameList.Clear();

    }


    public void SetImageLinks()
    {
        imageLinks = new string[]
        {
            framesURL + framesFolder + "_super.png",
            framesURL + framesFolder + "_banca.png",
            framesURL + framesFolder + "_mini.png",
            framesURL + framesFolder + "_banking.png"
        };
    }

    IEnumerator CheckAndDownloadImages()
    {
        yield return new WaitForSeconds(3f);

        if (!Directory.Exists(folderPath))
        {
            Directory.CreateDirectory(folderPath);

            // A fresh folder gets all four downloads, and the loop below then HEAD-checks each of
            // them again.
            for (int i = 0; i < imageLinks.Length; i++)
            {
                string imageName = images[i] + ".png";
                yield return StartCoroutine(DownloadImage(imageLinks[i], imageName));
            }
        }

        for (int i = 0; i < imageLinks.Length; i++)
        {
            string imageName = images[i] + ".png";
            string filePath = Path.Combine(folderPath, imageName);

            if (!File.Exists(filePath))
            {
                Debug.Log("Archivo no existe en: " + filePath);
                // DownloadImage retries until it succeeds, so an unreachable server holds this
                // loop and the frames are not built until the server answers.
                yield return StartCoroutine(DownloadImage(imageLinks[i], imageName)); 
            }

            else
            {
                yield return StartCoroutine(CompareImage(imageLinks[i], imageName));
            }     
        }

        // Runs once every image has been downloaded or checked, even if a download stopped on a
        // bad texture. Missing files then fall back to Resources textures.
        SelectImages();
    }


    /// <summary>
    /// Retries every 3 seconds while the request fails.
    /// </summary>
    IEnumerator DownloadImage(string url, string imageName)
    {

        using (UnityWebRequest uwr = UnityWebRequestTexture.GetTexture(url))
        {
            yield return uwr.SendWebRequest();

            if (uwr.result != UnityWebRequest.Result.Success)
            {
                yield return new WaitForSeconds(3);
                // The retry is awaited, so the caller continues only after some attempt finishes.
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
                    // Textures in any other format are copied into an RGBA32 texture before PNG
                    // encoding.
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

                string savePath = Path.Combine(folderPath, imageName);
                File.WriteAllBytes(savePath, bytes);
                Debug.Log("Imagen guardada en: " + savePath);
            }
        }
    }

    IEnumerator CompareImage(string url, string imageName)
    {
        string localFilePath = Path.Combine(folderPath, imageName);

        // Solicitud HEAD para obtener la fecha de última modificación
        using UnityWebRequest headRequest = UnityWebRequest.Head(url);
        yield return headRequest.SendWebRequest();

        // Unlike DownloadImage, a failed HEAD request here keeps the cached file and does not
        // retry.
        if (headRequest.result != UnityWebRequest.Result.Success)
        {
            yield break;
        }

        string lastModified = headRequest.GetResponseHeader("Last-Modified");
        if (File.Exists(localFilePath))
        {
            DateTime localLastModified = File.GetLastWriteTimeUtc(localFilePath);
            DateTime onlineLastModified;
            // A missing or unparsable Last-Modified header leaves the file untouched; otherwise a
            // differing UTC time triggers a re-download.
            if (DateTime.TryParse(lastModified, out onlineLastModified))
            {
                if (onlineLastModified.ToUniversalTime() != localLastModified)
                {
                    // Descargar la imagen si las fechas son diferentes
                    using (UnityWebRequest uwr = UnityWebRequestTexture.GetTexture(url))
                    {
                        yield return uwr.SendWebRequest();

                        if (uwr.result != UnityWebRequest.Result.Success)
                        {
                            Debug.LogError("Error al descargar la imagen: " + uwr.error);
                            yield break;
                        }

                        Texture2D texture = DownloadHandlerTexture.GetContent(uwr);
                        if (texture == null)
                        {
                            Debug.LogError("Error: No se pudo obtener la textura.");
                            yield break;
                        }

                        byte[] bytes = texture.EncodeToPNG();
                        if (bytes == null || bytes.Length == 0)
                        {
                            yield break;
                        }

                        File.WriteAllBytes(localFilePath, bytes);



                        if (!string.IsNullOrEmpty(lastModified))
                        {
                            // Stamps the file with the server time so that later runs compare
                            // against it.
                            File.SetLastWriteTimeUtc(localFilePath, DateTime.Parse(lastModified));
                        }
                    }
                }
            }
        }
    }


    /// <summary>
    /// Builds a frame for each custom value, at most amountTitles; for over two fonts the theme
    /// font list must hold that many entries.
    /// </summary>
    void SelectImages()
    {

        // Builds min(amountTitles, value count) frames. With 4 titles and values [1, 3], only two
        // frames are made, from titles[0] and titles[1].
        for (int i = 0; i < Math.Min(amountTitles, customFramesValue.Count); i++)
        {
            GameObject title = Instantiate(titles[i], this.transform);
            FrameController frame = title.GetComponent<FrameController>();
            frameList.Add(frame);
            // For example, value 3 gives orderTitle 3, type mini-jackpot and the image
            // minor_frame.png.
            frame.orderTitle = customFramesValue[i];
            frame.type = jackpotNames[customFramesValue[i].ToString()];

            string filePath = Path.Combine(folderPath, images[customFramesValue[i] - 1] + ".png");

            if (File.Exists(filePath))
            {
                byte[] imageData = File.ReadAllBytes(filePath);
                Texture2D tex = new Texture2D(2, 2);
                tex.LoadImage(imageData);
                texture = tex;
            }


            else
            {
                // When the cached file is missing, this falls back to the default-theme texture of
                // the same name in Resources.
                texture = Resources.Load<Texture>("Textures/default/" + images[customFramesValue[i] - 1]);
            }

            frame.SetTexture(texture);
            

            // The oeste and ruleta themes assign fixBlackLinesMaterial to every frame.
            if (SetBackground.background.Equals("oeste") || SetBackground.background.Equals("ruleta"))
            {
                frame.SetMaterial(fixBlackLinesMaterial);
            }


            // With one font, title and value both use it. With two, the title uses the first and
            // the value the second. With more, the title uses entry i and the value the last
            // entry, so the list needs more than i entries.
            frame.SetFontTitle(currentFontList[0]);
            frame.SetFontValue(currentFontList[0]);

            if (currentFontList.Count == 2)
            {
                frame.SetFontTitle(currentFontList[0]);
                frame.SetFontValue(currentFontList[1]);
            }


            if (currentFontList.Count > 2)
            {
                frame.SetFontTitle(currentFontList[i]);
                frame.SetFontValue(frameValueFont);
            }
        }

        StartCoroutine(AdjustPositionFrames());
    }
 
    IEnumerator AdjustPositionFrames()
    {
        yield return new WaitForSeconds(1f);
        // Disabling the layout group after a second stops it from controlling the children, so
        // each AdjustPosition call keeps its result.
        verticalLayoutGroup.enabled = false;

        foreach (FrameController frame in frameList)
        {
            frame.AdjustPosition(amountTitles);
        }

    }





}
