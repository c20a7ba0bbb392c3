/*
 * Resolves a user special folder to a local path, avoiding folders that are redirected into
 * OneDrive, and tries to create the folder when it is absent. Callers still get a path when
 * creation fails, so the returned folder may not exist.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace DownloadSystem
{
    public class FILE
    {
        //フォルダ作成/OneDrive活用生存確認
        private static readonly Dictionary<Environment.SpecialFolder, string> FolderNames = new Dictionary<Environment.SpecialFolder, string>
    {
        { Environment.SpecialFolder.Personal, "Documents" },
        { Environment.SpecialFolder.MyPictures, "Pictures" },
        { Environment.SpecialFolder.Desktop, "Desktop" },
        { Environment.SpecialFolder.MyMusic, "Music" },
        { Environment.SpecialFolder.MyVideos, "Videos" }
    };

        /// <summary>
        /// When the system path contains "OneDrive" and the folder is one of the five mapped ones,
        /// the result becomes the user profile plus the mapped name, e.g. Desktop gives
        /// &lt;profile&gt;\Desktop. Other folders keep their OneDrive path. The substring check is
        /// case-sensitive.
        /// </summary>
        public static string GetFolderPath(Environment.SpecialFolder folder)
        {
            string path = Environment.GetFolderPath(folder);

            // OneDriveのパスかどうかをチェック
            if (path.Contains("OneDrive"))
            {
                // OneDriveパスが含まれている場合は、代替のローカルフォルダを使用
                string realFolderName;
                if (FolderNames.TryGetValue(folder, out realFolderName))
                {
                    path = Path.Combine(
                        Environment.GetFolderPath(Environment.SpecialFolder.UserProfile),
                        realFolderName
                    );
                }
            }

            // フォルダが存在しない場合は作成を試みる
            if (!Directory.Exists(path))
            {
                try
                {
                    // Any exception from creation is swallowed, and the path is returned
                    // unchanged.
                    Directory.CreateDirectory(path);
                }
                catch
                {
                    // 作成に失敗した場合はそのままのパスを返す
                }
            }
            return path;
        }
    }
}
