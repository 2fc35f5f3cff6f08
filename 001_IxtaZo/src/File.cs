/*
 * Static helpers copy a folder tree, delete a folder's files, download a URL to disk, list a
 * folder, and read and write text. Instances pair a path with a type byte: 0 for a folder, 1 for a
 * file. GetFileList is the only helper that creates instances. Download relies on GetExtName to
 * turn the response's content type into the saved file's extension. The helpers share no state, so
 * they can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.IO;
using System.IO.Compression;
using System.Collections;

namespace IxtaZo {
    /// <summary>
    /// Each instance is a plain record of one directory entry; Name is worked out from Path on
    /// every read rather than stored.
    /// </summary>
    public class File {
        private string path;
        private byte type;
        /// <summary>
        /// FileInfo="1" FolderInfo="0"
        /// </summary>
        /// <param name="type">FileInfo="1" FolderInfo="0"</param>
        /// <param name="path">路径</param>
        public File(byte type, string path) {
            this.Type = type;
            this.Path = path;
        }

        /// <summary>
        /// 拷贝文件夹  
        /// </summary>
        /// <param name="sourceDirName"></param>
        /// <param name="destDirName"></param>
        public static void CopyFolder(string sourceDirName, string destDirName) {
            // A separator is appended to both paths so that joining them with a bare file or
            // folder name forms a child path. An empty path throws here, because Substring is
            // asked to start at index -1.
            string separator = System.IO.Path.DirectorySeparatorChar.ToString();
            if (sourceDirName.Substring(sourceDirName.Length - 1) != separator) {
                sourceDirName += separator;//如果源文件夹路径结尾没有"\",则加上"\"
            }

            if (destDirName.Substring(destDirName.Length - 1) != separator) {
                destDirName += separator;//如果目标文件夹路径结尾没有"\",则加上"\"
            }

            // A missing source folder is ignored without error, and the destination is then not
            // created either.
            if (Directory.Exists(sourceDirName)) {
                // 如果目标文件夹不存在则创建
                if (!Directory.Exists(destDirName)) {
                    Directory.CreateDirectory(destDirName);
                }

                //将源文件下的文件拷贝到目标文件夹中
                foreach (string file in Directory.GetFiles(sourceDirName)) {
                    // Copy overwrites a same-named file already in the destination, so repeating a
                    // copy refreshes files but never removes extra ones.
                    System.IO.File.Copy(file, destDirName + System.IO.Path.GetFileName(file), true);
                }
                //递归进入源文件夹的子文件夹进行拷贝
                foreach (string dir in Directory.GetDirectories(sourceDirName)) {
                    // Each subfolder recurses under the same name, e.g. src\sub is copied to
                    // dst\sub; the recursive call adds the trailing separator again.
                    CopyFolder(dir, destDirName + System.IO.Path.GetFileName(dir));
                }
            }
        }

        /// <summary>
        /// 删除目录下的所有文件
        /// </summary>
        /// <param name="path"></param>
        public static void DeleteTree(string path) {
            // Only files directly in the folder are removed; subfolders, their contents and the
            // folder itself remain.
            DirectoryInfo di = new DirectoryInfo(path);
            //删掉这个文件夹底下的文件
            foreach (FileInfo fi in di.GetFiles()) {
                // Setting attributes to Normal clears a read-only flag, which would otherwise make
                // Delete fail on Windows.
                fi.Attributes = FileAttributes.Normal;
                fi.Delete();
            }
        }
        #region Download
        /// <summary>
        /// 下载文件
        /// </summary>
        /// <param name="url"></param>
        /// <param name="folder"></param>
        /// <returns>返回文件地址</returns>
        public static string Download(string url, string folder) {
            // Passing null as the name selects the time-based naming and dated folders of the
            // three-argument overload.
            return Download(url, folder, null);
        }

        /// <summary>
        /// 下载文件
        /// </summary>
        /// <param name="url"></param>
        /// <param name="folder"></param>
        /// <param name="fileName"></param>
        /// <returns>返回文件地址</returns>
        public static string Download(string url, string folder, string fileName) {
            string result;
            string filePath = string.Empty;
            System.Net.WebResponse webResponse = null;

            // Any failure to build the Uri or get the response, such as a malformed URL or an HTTP
            // error status, returns null instead of throwing.
            try {
                webResponse = System.Net.WebRequest.Create(new Uri(url)).GetResponse();
            }
            catch {
                return null;
            }

            string fileExName = string.Empty;
            string webPath;
            string separator = System.IO.Path.DirectorySeparatorChar.ToString();
            // Without a name, the file goes under folder\yyyyMM\dd\ and is named after the current
            // time, e.g. a PNG fetched at 14:30:05 becomes 143005.png. The returned path is then
            // relative to the given folder and includes the dated folders.
            if (fileName == null) {
                fileExName = string.Format("{0}.{1}", DateTime.Now.ToString("HHmmss"), GetExtName(webResponse.ContentType));
                webPath = string.Format("{0}{1}", DateTime.Now.ToString("yyyyMM/dd").Replace("/", separator), separator);
                folder = string.Format("{0}{1}", folder.EndsWith(separator) ? folder : folder + separator, webPath);
                filePath = webPath + fileExName;
            }
            else {
                // With a name, the file sits directly in folder and the returned path is just the
                // name plus extension. An existing file of that name is replaced, because the
                // stream below uses FileMode.Create.
                filePath = fileExName = string.Format("{0}.{1}", fileName, GetExtName(webResponse.ContentType));
                folder = folder.EndsWith(separator) ? folder : folder + separator;
            }

            // If the folder cannot be created, the response is closed before the original
            // exception is rethrown to the caller.
            if (!Directory.Exists(folder)) {
                try {
                    Directory.CreateDirectory(folder);
                }
                catch {
                    webResponse.Close();
                    throw;
                }
            }


            using (Stream tempStream = webResponse.GetResponseStream()) {
                BinaryReader reader = null;

                // A content type such as text/html; charset=utf-8 takes the reader's encoding from
                // the text after the first '='. The reader is used only for ReadBytes below.
                if (webResponse.ContentType.Contains("=")) {
                    reader = new BinaryReader(tempStream, Encoding.GetEncoding(webResponse.ContentType.Split(new char[] { '=' })[1]));
                }
                else {
                    reader = new BinaryReader(tempStream);
                }

                using (FileStream fs = new FileStream(folder + fileExName, FileMode.Create, FileAccess.Write)) {
                    // ContentLength is a long cast to int here; it is -1 when the server sent no
                    // length.
                    int length = (int)webResponse.ContentLength;
                    // A response without a length (chunked, for example) is copied to its end.
                    if (length < 0) tempStream.CopyTo(fs);
                    else fs.Write(reader.ReadBytes(length), 0, length);
                    fs.Close();
                    tempStream.Close();
                    webResponse.Close();
                }

                // Backslashes become forward slashes, so on Windows a relative path like
                // yyyyMM\dd\143005.png comes back with '/' between its parts.
                result = filePath.Replace("\\", "/");
            }

            return result;
        }

        /// <summary>
        /// 通过ContentType获取文件扩展名
        /// </summary>
        /// <param name="contentType"></param>
        /// <returns></returns>
        public static string GetExtName(string contentType) {
            // The table is rebuilt on every call. Lookup uses only the media type before any ';',
            // so 'image/png; x=y' maps to png. A type that is not listed, or is written in a
            // different letter case, gives null.
            Hashtable ht = new Hashtable();
            ht["application/zip"] = "zip";
            ht["audio/mpeg"] = "mp3";
            ht["text/html"] = "html";
            ht["text/plain"] = "txt";
            ht["image/png"] = "png";
            ht["image/x-png"] = "png";
            ht["image/bmp"] = "bmp";
            ht["image/gif"] = "gif";
            ht["image/jpeg"] = "jpg";
            ht["image/pjpeg"] = "jpg";

            return (string)ht[contentType.Split(new char[] { ';' })[0]];
        }
        #endregion

        #region GetFileList
        /// <summary>传入文件夹根目录获取文件夹和文件的集合</summary>
        /// <param name="path">文件地址</param>
        /// <returns>返回文件(夹)集合，内含类型(0:文件夹, 1:文件)和文件地址</returns>
        public static List< File> GetFileList(string path) {
            // Only immediate children are listed: folders first, each with type 0, then files with
            // type 1, in the order the file system returns them.
            List< File> fileList = new List< File>();
            string[] dir = Directory.GetDirectories(path); //文件夹列表
            foreach (string d in dir) {
                fileList.Add(new File(0, d));
            }
            string[] file = Directory.GetFiles(path);  //文件列表
            foreach (string f in file) {
                fileList.Add(new File(1, f));
            }
            return fileList;
        }
        #endregion

        #region ReadText
        /// <summary>读取文本文件</summary>
        /// <param name="file">文件地址</param>
        /// <returns>文件内容字符串</returns>
        public static string ReadText(string file) {
            using (FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read)) {
                // Encoding.Default is the system ANSI code page on .NET Framework but UTF-8 on
                // .NET Core, so non-ASCII text may decode differently between runtimes.
                using (StreamReader sr = new StreamReader(fs, Encoding.Default)) {
                    return Convert.ToString(sr.ReadToEnd());
                }
            }
        }
        #endregion

        #region WriteText
        /// <summary>
        /// 写入文件
        /// </summary>
        /// <param name="file">文件路径+文件名</param>
        /// <param name="text">写入内容</param>
        /// <param name="isAppend">是否追加</param>
        public static void WriteText(string file, string text) { WriteText(file, text, false); }

        /// <summary>
        /// Overwriting works by deleting the old file and then appending to a fresh one, so both
        /// modes share the single append-mode writer below. A missing parent folder is created
        /// first.
        /// </summary>
        public static void WriteText(string file, string text, bool isAppend) {
            System.IO.FileInfo fi = new System.IO.FileInfo(file);
            if (fi.Exists && !isAppend) {
                System.IO.File.Delete(file);
            }
            if (!Directory.Exists(fi.Directory.ToString())) {
                Directory.CreateDirectory(fi.Directory.ToString());
            }
            //使用UTF-8编码，并追加文本
            using (StreamWriter sw = new StreamWriter(file, true, System.Text.Encoding.UTF8)) {
                //以utf8编码，向文件写入 Text  
                sw.Write(text);
            }
        }
        #endregion

        #region public properties
        /// <summary>文件(夹)名</summary>
        public string Name {
            get {
                // Both separators are accepted on any platform; a path that ends in a separator
                // yields an empty name.
                string[] arr = Path.Split(new char[] { '\\', '/' });
                return arr[arr.Length - 1];
            }
        }

        /// <summary>文件地址</summary>
        public string Path {
            get { return path; }
            set { path = value; }
        }

        /// <summary>类型：文件夹0,文件1</summary>
        public byte Type {
            get { return type; }
            set { type = value; }
        }
        #endregion
    }
}
