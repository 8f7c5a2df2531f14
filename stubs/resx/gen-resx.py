#!/usr/bin/env python3
"""Writes the placeholder .resx files the forms' designer code asks for (the first commit has none),
and BELDEVIA.Properties.Resources (Resources.resx + Resources.Designer.cs).

Run from the checkout root (needs mcs and mono):  python3 stubs/resx/gen-resx.py
- <Form>.resx beside each form whose code does `new ComponentResourceManager(typeof(Form))`, with
  exactly the keys its code reads: `*.ImageStream` gets an ImageListStreamer holding as many blank
  images as the code names with SetKeyName (in the format Mono reads, see ImageStream.cs),
  `$this.Icon` a blank icon, other objects a blank bitmap, strings the text in TEXTS.
- Properties/Resources.resx: a blank bitmap for every `Properties.Resources.X` the code names, and
  the strings in STRINGS.
Images are blank placeholders."""
import base64, glob, os, re, struct, subprocess, tempfile, zlib

TEXTS = {
    ('ManualUpgradeFirmware', 'textBox1.Text'):
        'Warning: the device runs its recovery image. Choose the firmware made for exactly this '
        'model; a wrong firmware can leave the device unusable.',
}
STRINGS = {'DBConStrPostfix': '\\GallaDor\\DeviceInfo.db'}
SRC = ['004_BELDEVIA/src', '006_SMTriggerTool/src']
HEAD = '''<?xml version="1.0" encoding="utf-8"?>
<root>
  <resheader name="resmimetype">
    <value>text/microsoft-resx</value>
  </resheader>
  <resheader name="version">
    <value>2.0</value>
  </resheader>
  <resheader name="reader">
    <value>System.Resources.ResXResourceReader, System.Windows.Forms, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089</value>
  </resheader>
  <resheader name="writer">
    <value>System.Resources.ResXResourceWriter, System.Windows.Forms, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089</value>
  </resheader>
  <assembly alias="System.Drawing" name="System.Drawing, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a" />
'''


def png():
    """A blank (transparent) 16x16 RGBA PNG."""
    def chunk(kind, data):
        return struct.pack('>I', len(data)) + kind + data + struct.pack('>I', zlib.crc32(kind + data))
    raw = b''.join(b'\0' + b'\0' * 64 for _ in range(16))
    return (b'\x89PNG\r\n\x1a\n' + chunk(b'IHDR', struct.pack('>IIBBBBB', 16, 16, 8, 6, 0, 0, 0))
            + chunk(b'IDAT', zlib.compress(raw, 9)) + chunk(b'IEND', b''))


def ico():
    """A blank 16x16 32-bit icon."""
    image = struct.pack('<IiiHHIIiiII', 40, 16, 32, 1, 32, 0, 16 * 16 * 4, 0, 0, 0, 0) + b'\0' * (16 * 16 * 4 + 16 * 4)
    return struct.pack('<HHH', 0, 1, 1) + struct.pack('<BBBBHHII', 16, 16, 0, 0, 1, 32, len(image), 22) + image


def wrap(data):
    b = base64.b64encode(data).decode()
    return '\n'.join('        ' + b[i:i + 80] for i in range(0, len(b), 80))


def bitmap(name):
    return (f'  <data name="{name}" type="System.Drawing.Bitmap, System.Drawing" mimetype="application/x-microsoft.net.object.bytearray.base64">\n'
            f'    <value>\n{wrap(png())}\n</value>\n  </data>\n')


def icon(name):
    return (f'  <data name="{name}" type="System.Drawing.Icon, System.Drawing" mimetype="application/x-microsoft.net.object.bytearray.base64">\n'
            f'    <value>\n{wrap(ico())}\n</value>\n  </data>\n')


def text(name, value):
    value = value.replace('&', '&amp;').replace('<', '&lt;').replace('>', '&gt;')
    return f'  <data name="{name}" xml:space="preserve">\n    <value>{value}</value>\n  </data>\n'


_streams = {}


def image_stream(name, count):
    if count not in _streams:
        with tempfile.TemporaryDirectory() as tmp:
            exe = os.path.join(tmp, 'ImageStream.exe')
            subprocess.run(['mcs', '-nologo', '-r:System.Windows.Forms', '-r:System.Drawing', '-out:' + exe,
                            os.path.join(os.path.dirname(__file__), 'ImageStream.cs')], check=True)
            _streams[count] = base64.b64decode(subprocess.run(['mono', exe, str(count)], check=True,
                                                              capture_output=True, text=True).stdout.strip())
    return (f'  <data name="{name}" mimetype="application/x-microsoft.net.object.binary.base64">\n'
            f'    <value>\n{wrap(_streams[count])}\n</value>\n  </data>\n')


def forms():
    found = {}
    for path in sorted(p for d in SRC for p in glob.glob(d + '/**/*.cs', recursive=True)):
        code = open(path, encoding='utf-8-sig').read()
        m = re.search(r'ComponentResourceManager\(typeof\((\w+)\)\)', code)
        if not m:
            continue
        cls = m.group(1)
        out, body = found.get(cls, (os.path.join(os.path.dirname(path), cls + '.resx'), {}))
        for kind, key in re.findall(r'resources\.(GetObject|GetString)\("([^"]+)"\)', code):
            if kind == 'GetString':
                body[key] = text(key, TEXTS[(cls, key)])
            elif key.endswith('.ImageStream'):
                lst = key[:-len('.ImageStream')]
                body[key] = image_stream(key, len(re.findall(r'this\.' + re.escape(lst) + r'\.Images\.SetKeyName\(', code)))
            elif key == '$this.Icon':
                body[key] = icon(key)
            else:
                body[key] = bitmap(key)
        found[cls] = (out, body)
    for out, body in found.values():
        open(out, 'w', newline='\n').write(HEAD + ''.join(body.values()) + '</root>\n')
        print(out, len(body), 'entries')


def properties():
    names = set()
    for path in (p for d in SRC[:1] for p in glob.glob(d + '/**/*.cs', recursive=True)):
        code = open(path, encoding='utf-8-sig').read()
        names |= set(re.findall(r'Properties\.Resources\.(\w+)', code))
        if re.search(r'using BELDEVIA\.Properties;', code):
            names |= set(re.findall(r'(?<![\w.])Resources\.(\w+)', code))
    names = sorted(names, key=str.lower)
    body = ''.join(text(n, STRINGS[n]) if n in STRINGS else bitmap(n) for n in names)
    base = SRC[0] + '/Properties/'
    os.makedirs(base, exist_ok=True)
    open(base + 'Resources.resx', 'w', newline='\n').write(HEAD + body + '</root>\n')
    props = ''
    for n in names:
        kind, get = ('string', f'ResourceManager.GetString("{n}", resourceCulture)') if n in STRINGS else \
            ('System.Drawing.Bitmap', f'(System.Drawing.Bitmap)ResourceManager.GetObject("{n}", resourceCulture)')
        props += f'''
        internal static {kind} {n} {{
            get {{
                return {get};
            }}
        }}
'''
    open(base + 'Resources.Designer.cs', 'w', newline='\n').write(f'''//------------------------------------------------------------------------------
// <auto-generated>
//     Generated by stubs/resx/gen-resx.py in the form of Visual Studio's strongly typed resource class.
// </auto-generated>
//------------------------------------------------------------------------------

namespace BELDEVIA.Properties {{

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {{

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {{
        }}

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {{
            get {{
                if (object.ReferenceEquals(resourceMan, null)) {{
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BELDEVIA.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }}
                return resourceMan;
            }}
        }}

        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {{
            get {{
                return resourceCulture;
            }}
            set {{
                resourceCulture = value;
            }}
        }}
{props}    }}
}}
''')
    print(base + 'Resources.resx', len(names), 'entries')


if __name__ == '__main__':
    forms()
    properties()
