// Stand-in for the Tesseract wrapper package, which NuGet does not serve: the same names, handing
// each image on to Debian's tesseract command (tesseract-ocr, tesseract-ocr-eng) and returning the
// text it read. Only the members the project calls.
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Tesseract
{
    public enum EngineMode
    {
        TesseractOnly = 0,
        LstmOnly = 1,
        TesseractAndLstm = 2,
        Default = 3
    }

    public enum PageSegMode
    {
        SingleLine = 7
    }

    public class TesseractException : Exception
    {
        public TesseractException(string message) : base(message)
        {
        }
    }

    /// <summary>An image ready for recognition, kept as PNG.</summary>
    public class Pix : IDisposable
    {
        internal byte[] Png;

        /// <summary>
        /// Only drops the bytes here; the wrapper's Pix frees a native image.
        /// </summary>
        public void Dispose()
        {
            Png = null;
        }
    }

    public static class PixConverter
    {
        public static Pix ToPix(this Bitmap image)
        {
            using var stream = new MemoryStream();
            image.Save(stream, ImageFormat.Png);
            return new Pix { Png = stream.ToArray() };
        }
    }

    /// <summary>The result of one recognition.</summary>
    public class Page : IDisposable
    {
        private readonly string _text;

        internal Page(string text)
        {
            _text = text;
        }

        public string GetText()
        {
            return _text;
        }

        public void Dispose()
        {
        }
    }

    public class TesseractEngine : IDisposable
    {
        private readonly string _dataPath;
        private readonly string _language;
        private readonly EngineMode _engineMode;

        /// <summary>Refuses to start when the data folder lacks the language's traineddata.</summary>
        public TesseractEngine(string datapath, string language, EngineMode engineMode)
        {
            _dataPath = Path.GetFullPath(datapath);
            _language = language;
            _engineMode = engineMode;
            if (!File.Exists(Path.Combine(_dataPath, language + ".traineddata")))
            {
                throw new TesseractException($"Failed to initialise tesseract engine: no {language}.traineddata in {_dataPath}");
            }
        }

        public PageSegMode DefaultPageSegMode { get; set; } = PageSegMode.SingleLine;

        /// <summary>
        /// The Tesseract wrapper throws while a Page from an earlier call is still undisposed; this
        /// stub does not, and runs the tesseract command on a new temporary PNG each time.
        /// </summary>
        public Page Process(Pix image)
        {
            var imagePath = Path.Combine(Path.GetTempPath(), $"tesseract-{Guid.NewGuid()}.png");
            File.WriteAllBytes(imagePath, image.Png);
            try
            {
                var startInfo = new ProcessStartInfo("tesseract")
                {
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    ArgumentList = { imagePath, "stdout", "--tessdata-dir", _dataPath, "-l", _language, "--oem", ((int)_engineMode).ToString(), "--psm", ((int)DefaultPageSegMode).ToString() }
                };
                using var process = System.Diagnostics.Process.Start(startInfo);
                var errors = process.StandardError.ReadToEndAsync();
                var text = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode != 0)
                {
                    throw new TesseractException(errors.Result);
                }
                return new Page(text);
            }
            finally
            {
                File.Delete(imagePath);
            }
        }

        /// <summary>
        /// Empty here; the wrapper's Dispose releases its native engine.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
