// Writes, as base64, a binary-serialized ImageListStreamer of N blank 16x16 images in the format
// Mono's ImageListStreamer reads (used by gen-resx.py; run with Mono).
// Mono's own serializer needs its image_size and images fields set first (it leaves them empty
// for a streamer taken from an ImageList).
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;

static class ImageStream
{
    static void Main(string[] args)
    {
        int n = int.Parse(args[0]);
        ImageList list = new ImageList { ColorDepth = ColorDepth.Depth32Bit, ImageSize = new Size(16, 16) };
        Image[] images = new Image[n];
        for (int i = 0; i < n; i++)
        {
            images[i] = new Bitmap(16, 16);
            list.Images.Add(images[i]);
        }
        ImageListStreamer s = list.ImageStream;
        const BindingFlags f = BindingFlags.NonPublic | BindingFlags.Instance;
        typeof(ImageListStreamer).GetField("image_size", f).SetValue(s, list.ImageSize);
        typeof(ImageListStreamer).GetField("images", f).SetValue(s, images);
        MemoryStream ms = new MemoryStream();
        new BinaryFormatter().Serialize(ms, s);
        Console.WriteLine(Convert.ToBase64String(ms.ToArray()));
    }
}
