// for SharpZipLib
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using Network;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class SimpleXlsxParser
{
  public SimpleXlsxParser()
  {

  }

  private MonoBehaviour Master;

  //Extract with library
  /// <summary>
  /// Extracts the zip file to a folder.
  /// </summary>
  /// <param name="archiveFilenameIn">Archive filename in.</param>
  /// <param name="password">Password.</param>
  /// <param name="outFolder">Out folder.</param>
  public IEnumerator ExtractZipFile(string archiveFilenameIn, string password, string outFolder)
  {
    ZipFile zf = null;
    try
    {
      FileStream fs = File.OpenRead(archiveFilenameIn);
      zf = new ZipFile(fs);
      if (!String.IsNullOrEmpty(password))
      {
        zf.Password = password;		// AES encrypted entries are handled automatically
      }

      // The trailing separator stops "out" from matching a sibling folder such as "outX" in the
      // prefix check below.
      String baseFolder = Path.GetFullPath(String.IsNullOrEmpty(outFolder) ? "." : outFolder);
      if (!baseFolder.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
      {
        baseFolder += Path.DirectorySeparatorChar;
      }

      foreach (ZipEntry zipEntry in zf)
      {
        if (!zipEntry.IsFile)
        {
          continue;           // Ignore directories
        }
        String entryFileName = zipEntry.Name;

        // The entry is joined to baseFolder, so a null or empty outFolder resolves against the
        // current directory, as "." does.
        String fullZipToPath = Path.GetFullPath(Path.Combine(baseFolder, entryFileName));
        if (!fullZipToPath.StartsWith(baseFolder, StringComparison.Ordinal))
        {
          continue;           // Ignore entries that resolve outside the output folder
        }

        byte[] buffer = new byte[4096];     // 4K is optimum
        Stream zipStream = zf.GetInputStream(zipEntry);

        string directoryName = Path.GetDirectoryName(fullZipToPath);
        if (directoryName.Length > 0)
          Directory.CreateDirectory(directoryName);

        // Unzip file in buffered chunks. This is just as fast as unpacking to a buffer the full size
        // of the file, but does not waste memory.
        // The "using" will close the stream even if an exception occurs.
        using (FileStream streamWriter = File.Create(fullZipToPath))
        {
          StreamUtils.Copy(zipStream, streamWriter, buffer);
        }
      }

      yield break;
    }
    finally
    {
      if (zf != null)
      {
        // Without ownership, Close would leave the FileStream opened above still open.
        zf.IsStreamOwner = true; // Makes close also shut the underlying stream
        zf.Close(); // Ensure we release resources
      }
    }
  }

}
