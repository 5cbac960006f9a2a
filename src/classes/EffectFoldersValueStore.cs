/*
 * Keeps up to four folder paths in the current user's registry under one fixed subkey, one string
 * value per folder. getFolders reads the values in enumeration order, passes each through
 * Globals.CorrectFolderName, and stops at the limit. save calls clear to wipe every value, then
 * writes the folders under the names "0", "1" and so on. Registry errors are swallowed, so a
 * failure gives an empty or partial result instead of an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Logging.Interfaces;
using Common.Logging.Classes;
using Microsoft.Win32;

namespace Photooptimizer.classes {
    public class EffectFoldersValueStore {
        static protected RegistryKey OpenParentKey(bool bWritable) {
            try {
                string strPath = @"SOFTWARE\Pelmerel\Pelmerel Photo Optimizer\UserEffectFolders";

                // Creating the key first lets OpenSubKey find it on first use; the handle
                // CreateSubKey returns is disposed straight away.
                using (Registry.CurrentUser.CreateSubKey(strPath, bWritable)) { }
                return Registry.CurrentUser.OpenSubKey(strPath, bWritable);
            } catch { }
            // Callers check for null and then skip their work.
            return null;
        }
        private ILog log = LogfileManager.Instance.GetCurrentClassLogger();

        public static int MaxFolderCount {
            get { return 4; }
        }

        public EffectFoldersValueStore() {
        }

        public static string[] getFolders() {
            List<string> lstLocations = new List<string>();
            try {
                using (RegistryKey PathKey = OpenParentKey(false)) {
                    if (PathKey != null) {
                        foreach (string strValueName in PathKey.GetValueNames()) {
                            string strPathName = PathKey.GetValue(strValueName) as string;
                            strPathName = Globals.CorrectFolderName(strPathName);
                            lstLocations.Add(strPathName);
                            // Any values beyond MaxFolderCount are ignored.
                            if (lstLocations.Count >= MaxFolderCount)
                                break;
                        }
                    }
                }
            } catch { }
            return lstLocations.ToArray();
        }

        public static void clear() {
            try {
                using (RegistryKey PathKey = OpenParentKey(true)) {
                    if (PathKey != null) {
                        foreach (string strValueName in PathKey.GetValueNames())
                            PathKey.DeleteValue(strValueName);
                    }
                }
            } catch { }
        }

        public static void save(string[] aFolders) {
            // Clearing first removes stale values: saving two folders after four leaves only "0"
            // and "1".
            clear();
            try {
                using (RegistryKey PathKey = OpenParentKey(true)) {
                    if (PathKey != null) {
                        // For example, six folders give nMaxIndex 4, so the last two are not
                        // stored.
                        int nMaxIndex = Math.Min(aFolders.Length, MaxFolderCount);
                        for (int i = 0; i < nMaxIndex; ++i)
                            PathKey.SetValue(i.ToString(), aFolders[i]);
                    }
                }
            } catch { }
        }
    }
}
