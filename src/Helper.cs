/*
 * Fetches an account's character data from a remote profile API and parses the replies by plain
 * string search on their pretty-printed JSON, not with a JSON parser. It also fetches HTML tooltip
 * fragments and icon images, and builds Profile, Hero, Item, Skill and Stat objects from them.
 * Every download goes through a cache folder under the user's application data. A file already
 * cached is read from disk and never fetched again, so only deleting it, as Hero.Refresh does for
 * the hero JSON, brings new data. The call order is: Profile(string), then PopulateInformation to
 * create heroes, then Hero.PopulateHeroData to fill skills, stats and items. Saved accounts are
 * kept one per line in a gb2312 text file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;
using System.IO;
using System.Drawing;

namespace Diablo3Rank
{
    public class Helper
    {
        static bool enableCache = false;
        static bool useProxy = false;

        /// <summary>
        /// Shared folder for every cached download, the log and profile.txt. The static constructor
        /// sets it, and each nested class reads it directly.
        /// </summary>
        static string cachePath=string.Empty;
        static string logPath = string.Empty;
        /// <summary>
        /// Runs before the first use of Helper and creates the cache folder. logPath is copied here
        /// once, so setting CachePath later moves downloads but not log.txt.
        /// </summary>
        static Helper()
        {
            cachePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "diablo3cache");
            logPath = cachePath;
            if (!Directory.Exists(cachePath))
                Directory.CreateDirectory(cachePath);
        }

        public static string CachePath
        {
            get { return cachePath; }
            // The setter does not create the new folder. Downloads into a missing folder fail, and
            // the download helpers log the failure.
            set { cachePath = value; }
        }

        /// <summary>
        /// Returns the text after the first match of key, up to the next comma, with quotes removed
        /// and trimmed. For example, with str "\"level\" : 60, \"x\" : 1" and key "\"level\" : ",
        /// the comma is found after "60", so the result is "60". If no comma follows, the rest of
        /// the string is taken and '}' is removed as well, which handles the last field of an
        /// object.
        /// </summary>
        public static string GetValue(string str, string key)
        {
            int start = str.IndexOf(key);
            int end = str.IndexOf(",", start + key.Length);
            if (end < 0)
            {
                return str.Substring(start + key.Length).Replace("}", "").Replace("'", "").Replace("\"", "").Trim();
            }
            else
            {
                return str.Substring(start + key.Length, end - start - key.Length).Replace("'", "").Replace("\"", "").Trim();
            }
        }

        /// <summary>
        /// Searches for key starting at start, skips one character after the key and reads up to
        /// the next comma, removing double quotes only. On success, start moves to that comma, so
        /// callers add 1 before the next search. If the key or a following comma is missing, it
        /// returns "" and start is unchanged. For example, key "\"paragonLevel\" :" followed by "
        /// 100," skips the space and yields "100".
        /// </summary>
        public static string GetValue(string str, string key, ref int start)
        {
            string value = string.Empty;
            int pos = str.IndexOf(key, start);
            if (pos > -1)
            {
                int end = str.IndexOf(",", pos + key.Length);
                if (end > -1)
                {
                    value = str.Substring(pos + key.Length + 1, end - pos - key.Length - 1).Replace("\"", "").Trim();
                    start = end;
                }
            }
            return value;
        }

        /// <summary>
        /// Adds up the numbers behind every match of key. For each value, only the word after its
        /// last space is parsed. For example, "Dexterity 10" and later "Dexterity 5" give 15. Text
        /// that does not parse adds 0.
        /// </summary>
        public static double GetValue2(string str, string key)
        {
            double value = 0;
            // Seeds the loop with a non-empty value so the first GetValue call runs. An empty
            // result, meaning no further match, ends the sum.
            string valueStr = "test";
            int i = 0;
            int pos = -1;
            while (!string.IsNullOrEmpty(valueStr))
            {
                valueStr = GetValue(str, key, ref i);
                if (!string.IsNullOrEmpty(valueStr))
                {
                    pos = valueStr.LastIndexOf(" ");
                    valueStr = valueStr.Substring(pos + 1).Trim();
                    double v2 = 0;
                    double.TryParse(valueStr, out v2);
                    value += v2;
                    // Steps past the comma that GetValue left in i, so the next search finds the
                    // next match and not the same one.
                    i++;
                }
                else
                {
                    break;
                }
            }
            return value;
        }

        /// <summary>
        /// One skill slot: icon name, tooltip path and an optional rune parameter. The constructor
        /// fetches and reads the tooltip text at once, on the calling thread.
        /// </summary>
        public class Skill
        {

            string icon;
            string tipurl;
            string tipparam;

            string iconPath;
            string skillName;
            string runeName;
            string tooltip;
            string skillTip;
            string skillRune;

            public string Icon
            {
                get { return icon; }
            }

            public string TipUrl
            {
                get { return tipurl; }
            }

            public string TipParam
            {
                get { return tipparam; }
            }

            public string IconPath
            {
                get { return iconPath; }
            }

            public string SkillName
            {
                get { return skillName; }
            }

            public string RuneName
            {
                get { return runeName; }
            }

            public string SkillTip
            {
                get { return skillTip; }
            }

            public string SkillRune
            {
                get { return skillRune; }
            }

            /// <summary>
            /// Wraps the skill and rune fragments in a minimal HTML page with a black background
            /// and an external stylesheet, ready to show in a browser control. Each get builds the
            /// page again.
            /// </summary>
            public string Tooltip
            {
                get
                {
                    StringBuilder sb = new StringBuilder();
                    sb.AppendLine("<html>");
                    sb.AppendLine("<body style=\"background-color:black\">");
                    sb.AppendLine("<link rel=\"stylesheet\" type=\"text/css\" media=\"all\" href=\"http://us.battle.net/d3/static/css/tooltips.css?v70\"/>");
                    sb.AppendLine(tooltip);
                    sb.AppendLine("</body>");
                    sb.AppendLine("</html>");
                    return sb.ToString();
                }
            }
            /// <summary>
            /// The icon file is not fetched here. PopulateHeroData downloads it as icon + ".png"
            /// before building the Skill, and iconPath points at that same cached name.
            /// </summary>
            public Skill(string icon, string tipurl, string tipparam)
            {
                this.icon = icon;
                this.tipurl = tipurl;
                this.tipparam = tipparam;

                iconPath = Path.Combine(cachePath, icon + ".png");
                // An empty skill slot has no tooltip path, so there is nothing to download or read.
                if (string.IsNullOrEmpty(tipurl)) return;

                // Cache names replace '/' with '_' so each path maps to one flat file. For
                // example, "skill/monk/x" becomes "skill_monk_x.txt".
                DownloadTextWithCache("http://tw.battle.net/d3/zh/tooltip/" + tipurl, tipurl.Replace("/", "_") + ".txt");
                if (!string.IsNullOrEmpty(tipparam))
                {
                    DownloadTextWithCache("http://tw.battle.net/d3/zh/tooltip/" + tipparam, tipparam.Replace("/", "_") + ".txt");
                }
                string content = "";
                // Reads the file the download just wrote. If the download failed, no file exists,
                // and opening it throws FileNotFoundException out of the constructor.
                using (StreamReader sr = new StreamReader(Path.Combine(cachePath, tipurl.Replace("/", "_") + ".txt")))
                {
                    content = sr.ReadToEnd();
                    skillTip = content;
                    // tooltip starts as null, and += with null yields just the content. The rune
                    // text is added later after a line break.
                    tooltip += content;
                    skillName = GetSkillName(content);
                }
                if (!string.IsNullOrEmpty(tipparam))
                {
                    using (StreamReader sr = new StreamReader(Path.Combine(cachePath, tipparam.Replace("/", "_") + ".txt")))
                    {
                        content = sr.ReadToEnd();
                        skillRune = content;
                        tooltip = tooltip + "\r\n" + content;
                        runeName = GetSkillName(content);
                    }
                }
            }

            /// <summary>
            /// Returns the text between the first `&lt;h3 class=""&gt;` and the next `&lt;/h3&gt;`.
            /// For example, `&lt;h3 class=""&gt;Bash&lt;/h3&gt;` gives "Bash". A fragment without
            /// that heading gives bad Substring bounds, and the call throws.
            /// </summary>
            private string GetSkillName(string content)
            {
                string head = "<h3 class=\"\">";
                string tail = "</h3>";
                int pos1 = content.IndexOf(head);
                int pos2 = content.IndexOf(tail, pos1 + 1);

                return content.Substring(pos1 + head.Length, pos2 - pos1 - head.Length);
            }
        }

        public static string CSS { get => css; }


        private static string css = "";
        /// <summary>
        /// Lock object shared by every WriteLog call, so appends from several threads in this
        /// process do not interleave or clash on the file.
        /// </summary>
        private static object sync = new object();
        /// <summary>
        /// Opens log.txt in append mode for each message and closes it again, and prefixes the
        /// local time.
        /// </summary>
        public static void WriteLog(string message)
        {
            lock (sync)
            {

                using (StreamWriter sw = new StreamWriter(Path.Combine(logPath, "log.txt"), true))
                {
                    sw.WriteLine(DateTime.Now.ToString()+":"+message);
                }
            }
        }
        /// <summary>
        /// Cache-first text fetch. If the cache file exists, no request is made. Any exception is
        /// logged and swallowed, and the caller gets whatever content holds, which is "" when
        /// nothing was read. Callers such as PopulateHeroData treat a short result as a failed
        /// download.
        /// </summary>
        public static string DownloadTextWithCache(string url, string localfile)
        {
            WriteLog("Download text from " + url + " to " + localfile);
            string content = "";
            string path = Path.Combine(cachePath, localfile);
            try
            {
                int length = path.Length;
                // Full paths are cut to 200 characters. For example, a 230-character path keeps
                // only its first 200, so names that differ only after that point share one cache
                // file.
                path = path.Substring(0, length > 200 ? 200 : length);
                if (!File.Exists(path))
                {
                    HttpWebRequest req = WebRequest.Create(url) as HttpWebRequest;
                    // GetResponse throws a WebException for an error status. The catch below
                    // handles it, so nothing is cached for that URL.
                    HttpWebResponse res = req.GetResponse() as HttpWebResponse;
                    using (Stream resStream = res.GetResponseStream())
                    {
                        using (StreamReader sr = new StreamReader(resStream))
                        {
                            // The response is read whole before the cache file is opened, so a
                            // download that breaks off leaves no file. It is then written to disk
                            // and re-read below, so both fresh and cached calls return the same text.
                            content = sr.ReadToEnd();
                            using (StreamWriter sw = new StreamWriter(path))
                            {
                                sw.Write(content);
                            }
                        }
                    }
                }
                using (StreamReader sr = new StreamReader(path))
                {
                    content = sr.ReadToEnd();
                }
                WriteLog("Download text end.");
            }
            catch (Exception e)
            {
                WriteLog(e.Message);
            }
            return content;
        }

        /// <summary>
        /// Same cache rule as the text version, but nothing is returned. Callers locate the file
        /// later by its local name in cachePath. The whole body is held in memory before the file
        /// is created.
        /// </summary>
        public static void DownloadBinaryWithCache(string url, string localfile)
        {
            WriteLog("Download binary from " + url + " to " + localfile);
            try
            {
                string path = Path.Combine(cachePath, localfile);
                int length = path.Length;
                path = path.Substring(0, length > 200 ? 200 : length);
                if (!File.Exists(path))
                {
                    using (WebClient wc = new WebClient())
                    {
                        byte[] data = wc.DownloadData(url);
                        // CreateNew throws if the file appeared after the existence check. That
                        // exception is caught and logged like a network error.
                        using (FileStream fs = new FileStream(path, FileMode.CreateNew))
                        {
                            fs.Write(data, 0, data.Length);
                        }
                    }
                }
                WriteLog("Download binary end");

            }
            catch (Exception e)
            {
                WriteLog(e.Message);
            }
        }

        /// <summary>
        /// One character of a Profile. PopulateInformation creates it with summary fields only, and
        /// PopulateHeroData later fills its skills, stats and the per-slot item, image, background
        /// and pen dictionaries. All four dictionaries use the same thirteen lowercase slot keys.
        /// </summary>
        public class Hero
        {
            int id;
            string name;
            int level;
            string _class;
            string gender;
            int paragonLevel;
            Stat stat;

            public int ID
            {
                get { return id; }
            }

            public string Name
            {
                get { return name; }
            }

            public int Level
            {
                get { return level; }
            }

            public string Class
            {
                get { return _class; }
            }

            public int ParagonLevel
            {
                get { return paragonLevel; }
            }

            public Stat Stat
            {
                get { return stat; }
            }
            /// <summary>
            /// Slot name to Item. GetItemList fills it, and the image, background and pen lookups
            /// index it by the same keys.
            /// </summary>
            Dictionary<string, Item> itemList = new Dictionary<string, Item>();
            Dictionary<string, Image> imageList = new Dictionary<string, Image>();
            Dictionary<string, Image> borderBackgroundList = new Dictionary<string, Image>();
            Dictionary<string, Pen> borderBrushList = new Dictionary<string, Pen>();
            List<Skill> skillList = new List<Skill>();


            public Dictionary<string, Item> ItemList
            {
                get { return itemList; }
            }
            public Dictionary<string, Image> ImageList
            {
                get { return imageList; }
            }
            public Dictionary<string, Image> BorderBackgroundList
            {
                get { return borderBackgroundList; }
            }
            public Dictionary<string, Pen> BorderBrushList
            {
                get { return borderBrushList; }
            }
            public List<Skill> SkillList
            {
                get { return skillList; }
            }
            Profile profile;

            /// <summary>
            /// Pixel rectangle of each equipment slot on the character panel. For example, head is
            /// at x 125, y 155, with a size of 64 by 64. GetItem looks it up with key.ToLower(), so
            /// the JSON name "mainHand" finds "mainhand".
            /// </summary>
            Dictionary<string, Rectangle> imageRect = new Dictionary<string, Rectangle>();
            /// <summary>
            /// Stores the summary values and the slot layout only. No network or file access
            /// happens until PopulateHeroData or GetItemList.
            /// </summary>
            public Hero(int id, string name, int level,
                string _class, string gender, int paragonLevel, Profile profile)
            {
                this.id = id;
                this.name = name;
                this.level = level;
                this._class = _class;
                this.gender = gender;
                this.paragonLevel = paragonLevel;
                this.profile = profile;

                imageRect.Add("head", new Rectangle(125, 155, 64, 64));
                imageRect.Add("torso", new Rectangle(116, 222, 84, 118));
                imageRect.Add("shoulders", new Rectangle(42, 175, 68, 90));
                imageRect.Add("neck", new Rectangle(206, 198, 58, 58));
                imageRect.Add("hands", new Rectangle(17, 276, 67, 88));
                imageRect.Add("bracers", new Rectangle(232, 274, 68, 90));
                imageRect.Add("waist", new Rectangle(117, 342, 81, 36));
                imageRect.Add("leftfinger", new Rectangle(28, 373, 44, 44));
                imageRect.Add("rightfinger", new Rectangle(244, 373, 44, 44));
                imageRect.Add("mainhand", new Rectangle(16, 433, 72, 128));
                imageRect.Add("legs", new Rectangle(124, 380, 68, 88));
                imageRect.Add("feet", new Rectangle(124, 471, 68, 90));
                imageRect.Add("offhand", new Rectangle(230, 433, 72, 128));

            }

            public override string ToString()
            {
                return name;
            }

            /// <summary>
            /// The count guard makes only the first call do work. Without it, the Add calls below
            /// would throw on duplicate keys, which is why Refresh clears the dictionaries first.
            /// </summary>
            public void GetItemList()
            {
                if (itemList.Count > 0) return;
                WriteLog("=========================");
                string url = string.Format("http://{2}.battle.net/api/d3/profile/{0}/hero/{1}", profile.Tag.Replace("#", "-"), id,profile.Area);
                // Uses the same URL and cache file as PopulateHeroData, so after that call the
                // reply is read from disk and not fetched again.
                string content = DownloadTextWithCache(url, id.ToString() + ".json");
                // DownloadTextWithCache returns "" on error, and a reply under 1000 characters is
                // treated as a failed download. This throws before any dictionary is touched.
                if (content.Length < 1000)
                {
                    throw new Exception("网络不给力，下载装备有问题啊！");
                }
                string head = "\"items\" : ";
                string tail = "}\n}";

                int start = content.IndexOf(head);
                int end = content.IndexOf(tail, start);
                // The length subtracts tail.Length and adds 1. With the three-character tail, the
                // slice ends two characters before the tail match, and Trim removes the edge
                // whitespace.
                string itemsContent = content.Substring(start + head.Length, end - start - head.Length - tail.Length + 1).Trim();

                WriteLog("==========Add Item========");
                // Dictionary keys are lowercase, while the search keys passed to GetItem keep the
                // JSON's camel case, because IndexOf is case-sensitive.
                itemList.Add("head", GetItem(itemsContent, "head"));
                itemList.Add("torso", GetItem(itemsContent, "torso"));
                itemList.Add("feet", GetItem(itemsContent, "feet"));
                itemList.Add("hands", GetItem(itemsContent, "hands"));
                itemList.Add("shoulders", GetItem(itemsContent, "shoulders"));
                itemList.Add("legs", GetItem(itemsContent, "legs"));
                itemList.Add("bracers", GetItem(itemsContent, "bracers"));
                itemList.Add("mainhand", GetItem(itemsContent, "mainHand"));
                itemList.Add("offhand", GetItem(itemsContent, "offHand"));
                itemList.Add("waist", GetItem(itemsContent, "waist"));
                itemList.Add("rightfinger", GetItem(itemsContent, "rightFinger"));
                itemList.Add("leftfinger", GetItem(itemsContent, "leftFinger"));
                itemList.Add("neck", GetItem(itemsContent, "neck"));

                WriteLog("==========Add Image========");
                // The image, background and pen lists must be built after itemList, because each
                // helper reads itemList[key]. A key missing there throws KeyNotFoundException.
                imageList.Add("head", GetItemImage("head"));
                imageList.Add("torso", GetItemImage("torso"));
                imageList.Add("feet", GetItemImage("feet"));
                imageList.Add("hands", GetItemImage("hands"));
                imageList.Add("shoulders", GetItemImage("shoulders"));
                imageList.Add("legs", GetItemImage("legs"));
                imageList.Add("bracers", GetItemImage("bracers"));
                imageList.Add("mainhand", GetItemImage("mainhand"));
                imageList.Add("offhand", GetItemImage("offhand"));
                imageList.Add("waist", GetItemImage("waist"));
                imageList.Add("rightfinger", GetItemImage("rightfinger"));
                imageList.Add("leftfinger", GetItemImage("leftfinger"));
                imageList.Add("neck", GetItemImage("neck"));

                WriteLog("==========Add Background========");
                borderBackgroundList.Add("head", GetItemBorderBackground("head"));
                borderBackgroundList.Add("torso", GetItemBorderBackground("torso"));
                borderBackgroundList.Add("feet", GetItemBorderBackground("feet"));
                borderBackgroundList.Add("hands", GetItemBorderBackground("hands"));
                borderBackgroundList.Add("shoulders", GetItemBorderBackground("shoulders"));
                borderBackgroundList.Add("legs", GetItemBorderBackground("legs"));
                borderBackgroundList.Add("bracers", GetItemBorderBackground("bracers"));
                borderBackgroundList.Add("mainhand", GetItemBorderBackground("mainhand"));
                borderBackgroundList.Add("offhand", GetItemBorderBackground("offhand"));
                borderBackgroundList.Add("waist", GetItemBorderBackground("waist"));
                borderBackgroundList.Add("rightfinger", GetItemBorderBackground("rightfinger"));
                borderBackgroundList.Add("leftfinger", GetItemBorderBackground("leftfinger"));
                borderBackgroundList.Add("neck", GetItemBorderBackground("neck"));

                WriteLog("==========Add brush========");
                borderBrushList.Add("head", GetItemBorderBrush("head"));
                borderBrushList.Add("torso", GetItemBorderBrush("torso"));
                borderBrushList.Add("feet", GetItemBorderBrush("feet"));
                borderBrushList.Add("hands", GetItemBorderBrush("hands"));
                borderBrushList.Add("shoulders", GetItemBorderBrush("shoulders"));
                borderBrushList.Add("legs", GetItemBorderBrush("legs"));
                borderBrushList.Add("bracers", GetItemBorderBrush("bracers"));
                borderBrushList.Add("mainhand", GetItemBorderBrush("mainhand"));
                borderBrushList.Add("offhand", GetItemBorderBrush("offhand"));
                borderBrushList.Add("waist", GetItemBorderBrush("waist"));
                borderBrushList.Add("rightfinger", GetItemBorderBrush("rightfinger"));
                borderBrushList.Add("leftfinger", GetItemBorderBrush("leftfinger"));
                borderBrushList.Add("neck", GetItemBorderBrush("neck"));

                WriteLog("!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
            }

            /// <summary>
            /// Loads an image named after the item's display color from the images folder beside
            /// the executable. An empty slot's Item has a null color, so the result is null rather
            /// than a file load.
            /// </summary>
            public Image GetItemBorderBackground(string key)
            {
                if (itemList[key].DisplayColor == null) return null;

                string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "images", itemList[key].DisplayColor + ".png");
                return Image.FromFile(path);
            }

            /// <summary>
            /// Maps the display color to a shared stock pen. Any other value, including null, gives
            /// white. These pens belong to the framework, so callers must not dispose them.
            /// </summary>
            public Pen GetItemBorderBrush(string key)
            {
                string color = itemList[key].DisplayColor;
                if (color == "green") return Pens.Green;
                if (color == "orange") return Pens.Orange;
                if (color == "yellow") return Pens.Yellow;
                if (color == "blue") return Pens.Blue;
                return Pens.White;
            }

            /// <summary>
            /// Loads the cached icon for the slot, or returns null for an empty slot.
            /// Image.FromFile keeps the file open while the image is alive.
            /// </summary>
            public Image GetItemImage(string key)
            {
                if (!string.IsNullOrEmpty(itemList[key].ImageName))
                {
                    return Image.FromFile(Path.Combine(cachePath, itemList[key].ImageName));
                }
                return null;
            }

            /// <summary>
            /// Deleting the cached JSON is the only way to get fresh data, because downloads never
            /// overwrite cached files. The skill list and the slot dictionaries are emptied first, so
            /// the whole hero page is read again from the new reply.
            /// </summary>
            public void Refresh()
            {
                // Only the hero JSON is deleted. Tooltip texts and icon files stay cached and are
                // reused when the data is rebuilt.
                if (File.Exists(Path.Combine(cachePath, id.ToString() + ".json")))
                {
                    File.Delete(Path.Combine(cachePath, id.ToString() + ".json"));
                }
                skillList.Clear();
                itemList.Clear();
                imageList.Clear();
                borderBackgroundList.Clear();
                borderBrushList.Clear();
                PopulateHeroData();
            }

            /// <summary>
            /// Fills the hero in a fixed order: paragon level, six active skills, three passive
            /// skills, stats, then items. If a section marker is missing, the method returns early,
            /// which skips every later section, including GetItemList. skillList is only appended
            /// to here, so a second run needs Refresh to clear it first.
            /// </summary>
            public void PopulateHeroData()
            {
                // A fresh Stat is made on every run. Fields that an early return skips keep their
                // default 0.
                stat = new Stat();
                string url = string.Format("http://{2}.battle.net/api/d3/profile/{0}/hero/{1}", profile.Tag.Replace("#", "-"), id,profile.Area);
                string content = DownloadTextWithCache(url, id.ToString() + ".json");
                // The same failed-download rule as in GetItemList, which reads this reply too.
                if (content.Length < 1000)
                {
                    throw new Exception("网络不给力，下载装备有问题啊！");
                }
                int cursor = 0;
                // The key has no trailing space, and the ref overload skips one character after
                // the key, which drops the space before the number.
                paragonLevel = Convert.ToInt32(GetValue(content, "\"paragonLevel\" :", ref cursor));

                //找主动技能
                cursor = 0;
                // These markers match the server's exact pretty-printed whitespace and newlines. A
                // reply formatted differently finds no head, and the method returns with no
                // skills.
                string head = "{\n\"active\" : [";
                string tail = "}\n} ],";
                int start = content.IndexOf(head);
                if (start < 0) return;
                int end = content.IndexOf(tail, start + head.Length + 1);

                // Skill fields are searched only inside this slice, so the icon and tooltip keys
                // of the passive section cannot be picked up by the active loop.
                string valuestr = content.Substring(start + head.Length, end - start - head.Length - tail.Length + 1).Trim();
                int index = 0;
                // Exactly six active slots are read. If fewer icon keys exist, GetValue returns
                // "", and a Skill with no tooltip is still built from the empty values.
                while (index < 6)
                {
                    string icon = GetValue(valuestr, "\"icon\" : ", ref cursor);
                    // The icon is cached as icon + ".png", the same name Skill uses to build its
                    // iconPath.
                    string iconUrl = string.Format("http://media.blizzard.com/d3/icons/skills/42/{0}.png", icon);
                    DownloadBinaryWithCache(iconUrl, icon + ".png");
                    // Each cursor++ steps past the comma just found, so the next key search
                    // starts after it.
                    cursor++;
                    string tipurl = GetValue(valuestr, "\"tooltipUrl\" : ", ref cursor);
                    cursor++;
                    string tipparam = GetValue(valuestr, "\"tooltipParams\" : ", ref cursor);
                    cursor++;
                    skillList.Add(new Skill(icon, tipurl, tipparam));
                    index++;
                }

                // Passive entries carry no rune parameter. The Skill therefore gets "" and fetches
                // one tooltip only.
                head = "\"passive\" :";
                tail = "} ]\n},";
                start = content.IndexOf(head);
                if (start < 0) return;
                end = content.IndexOf(tail, start + head.Length + 1);
                valuestr = content.Substring(start + head.Length, end - start - head.Length - tail.Length + 1).Trim();
                //找被动技能
                cursor = 0;
                index = 0;
                while (index < 3)
                {
                    string icon = GetValue(valuestr, "\"icon\" : ", ref cursor);
                    string iconUrl = string.Format("http://media.blizzard.com/d3/icons/skills/42/{0}.png", icon);
                    DownloadBinaryWithCache(iconUrl, icon + ".png");
                    cursor++;
                    string tipurl = GetValue(valuestr, "\"tooltipUrl\" : ", ref cursor);
                    cursor++;
                    skillList.Add(new Skill(icon, tipurl, ""));
                    index++;
                }
                // The stats object is assumed to be flat. Its slice ends at the first '}' after
                // the marker.
                head = "]\n}\n},\n\"stats\" : ";
                tail = "}";
                start = content.IndexOf(head);
                if (start < 0) return;
                end = content.IndexOf(tail, start + head.Length + 1);

                valuestr = content.Substring(start + head.Length, end - start - head.Length - tail.Length + 1).Trim();
                // Each key includes both quotes, so "life" cannot match inside "lifeSteal".
                // Convert.ToInt32 throws FormatException on text such as "12.5" or "", which stops
                // the load before items are read.
                stat.ArcaneResist = Convert.ToInt32(GetValue(valuestr, "\"arcaneResist\" : "));
                stat.Armor = Convert.ToInt32(GetValue(valuestr, "\"armor\" : "));
                stat.AttackSpeed = Convert.ToDouble(GetValue(valuestr, "\"attackSpeed\" : "));
                stat.BlockAmountMax = Convert.ToInt32(GetValue(valuestr, "\"blockAmountMax\" : "));
                stat.BlockAmountMin = Convert.ToInt32(GetValue(valuestr, "\"blockAmountMin\" : "));
                stat.BlockChance = Convert.ToDouble(GetValue(valuestr, "\"blockChance\" : "));
                stat.ColdResist = Convert.ToInt32(GetValue(valuestr, "\"coldResist\" : "));
                stat.CritChance = Convert.ToDouble(GetValue(valuestr, "\"critChance\" : "));
                stat.CritDamage = Convert.ToDouble(GetValue(valuestr, "\"critDamage\" : "));
                stat.Damage = Convert.ToDouble(GetValue(valuestr, "\"damage\" : "));
                stat.DamageIncrease = Convert.ToDouble(GetValue(valuestr, "\"damageIncrease\" : "));
                stat.DamageReduction = Convert.ToDouble(GetValue(valuestr, "\"damageReduction\" : "));
                stat.Dexterity = Convert.ToInt32(GetValue(valuestr, "\"dexterity\" : "));
                stat.FireResist = Convert.ToInt32(GetValue(valuestr, "\"fireResist\" : "));
                stat.GoldFind = Convert.ToDouble(GetValue(valuestr, "\"goldFind\" : "));
                stat.Intelligence = Convert.ToInt32(GetValue(valuestr, "\"intelligence\" : "));
                stat.Life = Convert.ToInt32(GetValue(valuestr, "\"life\" : "));
                stat.LifeOnHit = Convert.ToDouble(GetValue(valuestr, "\"lifeOnHit\" : "));
                stat.LifePerKill = Convert.ToDouble(GetValue(valuestr, "\"lifePerKill\" : "));
                stat.LifeSteal = Convert.ToDouble(GetValue(valuestr, "\"lifeSteal\" : "));
                stat.LightningResist = Convert.ToInt32(GetValue(valuestr, "\"lightningResist\" : "));
                stat.MagicFind = Convert.ToDouble(GetValue(valuestr, "\"magicFind\" : "));
                stat.PhysicalResist = Convert.ToInt32(GetValue(valuestr, "\"physicalResist\" : "));
                stat.PoisonResist = Convert.ToInt32(GetValue(valuestr, "\"poisonResist\" : "));
                stat.PrimaryResource = Convert.ToInt32(GetValue(valuestr, "\"primaryResource\" : "));
                stat.SecondaryResource = Convert.ToInt32(GetValue(valuestr, "\"secondaryResource\" : "));
                stat.Strength = Convert.ToInt32(GetValue(valuestr, "\"strength\" : "));
                stat.Thorns = Convert.ToDouble(GetValue(valuestr, "\"thorns\" : "));
                stat.Vitality = Convert.ToInt32(GetValue(valuestr, "\"vitality\" : "));
                // Items are loaded last. Because of GetItemList's guard, they are only fetched
                // when the dictionaries are empty.
                GetItemList();

            }



            /// <summary>
            /// Turns an attributesRaw object of min/max pairs into display strings keyed by
            /// attribute name. For example, after quotes and newlines are removed, an entry like
            /// "Dexterity_Item : {min : 10.0, max : 10.0" gives the key "Dexterity_Item" and the
            /// value "+10". The end marker is searched from the start of content, not from the
            /// head.
            /// </summary>
            Dictionary<string, string> GetAttributesRaw(string content)
            {
                Dictionary<string, string> attributeRaw = new Dictionary<string, string>();
                string head = "\"attributesRaw\" : ";
                string tail = "}\n}";
                int start = content.IndexOf(head);
                if (start > -1)
                {
                    int end = content.IndexOf(tail);
                    if (end > -1)
                    {
                        string str = content.Substring(start + head.Length + 1, end - start - head.Length - tail.Length + 1)
                            .Replace("\n", "").Replace("\"", "");
                        string[] values = str.Split(new char[] { '}' }, StringSplitOptions.RemoveEmptyEntries);
                        if (values.Length > 0)
                        {
                            for (int i = 0; i < values.Length; i++)
                            {
                                string tmpvalue = values[i].Replace("{", "");
                                // Splitting on '}' leaves every entry after the first starting
                                // with the comma that separated the objects, so that character is
                                // dropped. The '{' left in it is removed from the value below.
                                if (i > 0) tmpvalue = values[i].Substring(1);
                                start = tmpvalue.IndexOf(":");
                                // The key ends one character before the first colon, which drops
                                // the space in "name : ".
                                string tmpkey = tmpvalue.Substring(0, start - 1).Trim();
                                string tmpvalue2 = tmpvalue.Substring(start + 1, tmpvalue.Length - start - 1).Replace("min : ", "").Replace("max : ", "").Replace("{", "");
                                string[] tmp = tmpvalue2.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                string value = string.Empty;
                                // Requires both a min and a max. Equal values show once, and a
                                // value under 1 is taken as a fraction: 0.08 becomes "+8%", while
                                // 150 becomes "+150". Unequal values show as a range, such as "+10
                                // ~ 20". A repeated key makes Add throw.
                                if (tmp[0].Trim() == tmp[1].Trim())
                                {
                                    double tmp3 = Convert.ToDouble(tmp[0].Trim());
                                    if (tmp3 < 1)
                                    {
                                        value = string.Format("+{0:N0}%", tmp3 * 100);
                                    }
                                    else
                                    {
                                        value = string.Format("+{0:N0}", tmp3);
                                    }

                                }
                                else
                                {
                                    value = string.Format("+{0}", tmp[0].Trim() + " ~ " + tmp[1].Trim());
                                }


                                attributeRaw.Add(tmpkey, value);
                            }
                        }
                    }
                }
                return attributeRaw;
            }

            /// <summary>
            /// Reads one slot from the items block: the text from the key's first match up to the
            /// next '}'. From it come tooltipParams, name, icon and displayColor. The method then
            /// downloads the icon and tooltip, and collects the socket gem images. If the key is
            /// absent, it returns an empty Item with null fields and an empty socket list.
            /// </summary>
            Item GetItem(string content, string key)
            {
                Item item=new Item();
                string itemContent = string.Empty;
                int start = content.IndexOf(key);
                if (start > -1)
                {
                    int end = content.IndexOf("}", start);
                    if (end > -1)
                    {
                        itemContent = content.Substring(start + key.Length, end - start - key.Length);
                    }
                    else
                    {
                        itemContent = content.Substring(start + key.Length);
                    }
                }else{
                    return item;
                }

                // The "item/" prefix is stripped, so the rest serves both as the tooltip path in
                // the URL and as the cache file name.
                string tooltipParams = GetValue(itemContent, "\"tooltipParams\" :").Replace("item/", "");
                string name = GetValue(itemContent, "\"name\" :");
                string icon = GetValue(itemContent, "\"icon\" :");
                string url = string.Format("http://us.media.blizzard.com/d3/icons/items/large/{0}.png", icon);
                string localfilename = icon + ".png";
                string displayColor = GetValue(itemContent, "\"displayColor\" :");

                DownloadBinaryWithCache(url, localfilename);

                string tooltipContent = GetTooltipInternal(tooltipParams,icon+".png");

                // The image path and image name are both the cached icon file name. tooltipContent
                // is left "", and the fetched text stays in the cache file. imageRect requires key
                // to be one of the thirteen slots.
                item = new Item(key, name, localfilename, displayColor, icon + ".png", tooltipParams, tooltipParams + ".txt", "",imageRect[key.ToLower()]);

                string head = "<li class=\"d3-color-white full-socket\">";
                start=0;
                string head2="<img class=\"gem\" src=\"";

                // Each pass finds a filled-socket list entry, then the gem image source after it,
                // then the tag's end. If any of them is missing, the scan ends. For example, a
                // source ending in "/ruby.png" is cached as "socket_small_ruby.png", and its full
                // cache path is added to Socket. Setting start to pos2 makes the next search begin
                // after this gem.
                while(true){
                    start=tooltipContent.IndexOf(head,start);
                    if(start<0)break;
                    int pos1=tooltipContent.IndexOf(head2,start);
                    if(pos1<0)break;
                    int pos2=tooltipContent.IndexOf("\" />",pos1);
                    if(pos2<0)break;
                    string tmpurl=tooltipContent.Substring(pos1+head2.Length,pos2-pos1-head2.Length);
                    int pos3=tmpurl.LastIndexOf("/");
                    if(pos3<0)break;
                    string localfile="socket_small_"+tmpurl.Substring(pos3+1);
                    DownloadBinaryWithCache(tmpurl,localfile);
                    start=pos2;
                    item.Socket.Add(Path.Combine(cachePath, localfile));
                }
                return item;
            }

            /// <summary>
            /// Fetches the item tooltip fragment, cached as tippath + ".txt". AppendLine adds a
            /// trailing newline to the returned text.
            /// </summary>
            private string GetTooltipInternal(string tippath, string imagename)
            {
                string tipurl = "http://tw.battle.net/d3/zh/tooltip/item/" + tippath;
                string tooltipContent = DownloadTextWithCache(tipurl, tippath + ".txt");

                StringBuilder sb = new StringBuilder();
                sb.AppendLine(tooltipContent);
                return sb.ToString();
            }

            /// <summary>
            /// key must be a lowercase slot key already in itemList. The tooltip is found again
            /// through the item's TipName, normally from the cache.
            /// </summary>
            public string GetTooltip(string key)
            {
                Item item = itemList[key];
                return GetTooltipInternal(item.TipName, item.ImageName);
            }

            /// <summary>
            /// The file name comes from the class with hyphens removed and lowercased, plus the
            /// gender. For example, "demon-hunter" and "female" give
            /// "demonhunter_female_background.jpg". Each get loads a new Image, which the caller
            /// owns.
            /// </summary>
            public Image Background
            {
                get
                {
                    string format = "{0}_{1}_background.jpg";
                    string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "images", string.Format(format, _class.Replace("-", "").ToLower(), gender));
                    return Image.FromFile(path);
                }
            }

            /// <summary>
            /// Same naming as Background but without the suffix. For example,
            /// "demonhunter_female.png".
            /// </summary>
            public Image HeadPicture
            {
                get
                {
                    string format = "{0}_{1}.png";
                    string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "images", string.Format(format, _class.Replace("-", "").ToLower(), gender));
                    return Image.FromFile(path);
                }
            }

            /// <summary>
            /// Formats the level, a class label and the paragon level in parentheses. For example,
            /// level 60, "monk" and paragon 100 give "60 &lt;label&gt;(100)". An unmapped class
            /// leaves the label empty.
            /// </summary>
            public string LevelDescription
            {
                get
                {
                    string name = string.Empty;
                    switch (_class.ToLower())
                    {
                        case "barbarian":
                            name = "野蛮人";
                            break;
                        case "monk":
                            name = "和尚";
                            break;
                        case "demon-hunter":
                            name = "狩魔猎人";
                            break;
                        case "witch-doctor":
                            name = "巫医";
                            break;
                        case "wizard":
                            name = "秘术师";
                            break;
                        default:
                            break;
                    }
                    return string.Format("{0} {1}({2})",level,name,paragonLevel);
                }
            }
        }

        /// <summary>
        /// Read-only data for one equipped slot. The parameterless constructor gives an empty slot
        /// with null strings, which GetItemBorderBackground checks. The Socket list stays mutable
        /// and is filled by GetItem.
        /// </summary>
        public class Item
        {
            string key;
            string name;
            string imagepath;
            string displayColor;
            string imageName;
            string tipPath;
            string tooltipContent;
            string tipName;
            Rectangle imageRectangle;

            List<string> socket;
            public string Key
            {
                get { return key; }
            }
            public string Name
            {
                get { return name; }
            }
            public string ImagePath
            {
                get { return imagepath; }
            }
            public string DisplayColor
            {
                get { return displayColor; }
            }
            public string ImageName
            {
                get { return imageName; }
            }
            public string TipPath
            {
                get { return tipPath; }
            }
            public string TooltipContent
            {
                get { return tooltipContent; }
            }
            public string TipName
            {
                get { return tipName; }
            }

            public List<string> Socket
            {
                get { return socket; }
            }

            public Rectangle ImageRectangle
            {
                get { return imageRectangle; }
            }

            public Item()
            {
                socket = new List<string>();
            }
            public Item(string key, string name, string imagepath, string displayColor, string imageName, string tipName, string tipPath, string tooltipContent, Rectangle imageRectangle)
            :this()
            {
                this.key = key;
                this.name = name;
                this.imagepath = imagepath;
                this.displayColor = displayColor;
                this.imageName = imageName;
                this.tipName = tipName;
                this.tipPath = tipPath;
                this.tooltipContent = tooltipContent;
                this.imageRectangle = imageRectangle;
            }
        }

        /// <summary>
        /// One saved account: area, tag and nickname, plus the heroes and kill counts read from its
        /// profile JSON. The heroes keep a reference back to it for building their own URLs.
        /// </summary>
        public class Profile
        {
            int monstersKilled;
            int elitesKilled;
            string area = string.Empty;
            string tag = string.Empty;
            string apiurl = "";
            string nickName = string.Empty;
            List<Hero> heroList = new List<Hero>();
            int lasthero = 0;

            public Profile()
            {
            }
            /// <summary>
            /// Expects "area,tag,nickname". Empty pieces are dropped before the count check, so
            /// "us,,Abc#1234,Nick" still gives three fields, while a nickname containing a comma
            /// gives four and throws. The '#' in the tag becomes '-' in the URL and in the cache
            /// name.
            /// </summary>
            public Profile(string profile)
                : this()
            {
                string[] tmpvalues = profile.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                if (tmpvalues.Length != 3) throw new Exception("profile格式不合法。应该是：地区,账号,昵称");
                area = tmpvalues[0];
                tag = tmpvalues[1];
                nickName = tmpvalues[2];
                apiurl = string.Format("http://{1}.battle.net/api/d3/profile/{0}/", tag.Replace("#", "-"),area);
            }

            /// <summary>
            /// Downloads the account JSON once per cache lifetime and appends a Hero for each
            /// entry. Heroes are appended, not replaced, so each Profile should be populated once.
            /// </summary>
            public void PopulateInformation()
            {
                string tmplocalfilename = tag.Replace("#", "-");
                string content = DownloadTextWithCache(apiurl, tmplocalfilename+".json");

                // An API error reply is cached like any other text, so this check fires again on
                // every later run until that file is deleted.
                if (content.IndexOf("There was a problem processing the request.") > -1)
                {
                    throw new Exception("没找到这位基友，重新检查一下战网账号或者区域吧！");
                }

                string head = "\"heroes\" : [ ";
                string tail = "]";
                int start = content.IndexOf(head);
                if (start < 0) return;
                int end = content.IndexOf(tail, start);
                // With the one-character tail, the slice ends one character before the ']'. The
                // hero entries therefore must not contain ']'.
                string heroes = content.Substring(start + head.Length, end - start - head.Length - tail.Length).Trim();
                // Splitting on ", {" gives one piece per hero object. Each field is then read with
                // the first-match GetValue inside that piece.
                string[] lines = heroes.Split(new string[] { ", {" }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < lines.Length; i++)
                {
                    string value = lines[i];
                    string id = GetValue(value, "\"id\" : ");
                    string name = GetValue(value, "\"name\" : ");
                    string level = GetValue(value, "\"level\" : ");
                    string _class = GetValue(value, "\"class\" : ");
                    string gender = GetValue(value, "\"gender\" : ");
                    string paragonLevel = GetValue(value, "\"paragonLevel\" : ");

                    string updateTime = GetValue(value, "\"last-updated\" : ");
                    DateTime t = DateTime.FromBinary(Convert.ToInt64(updateTime));
                    // Gender "0" maps to "male", and any other value to "female". These strings
                    // become part of the image file names.
                    Hero hero = new Hero(Convert.ToInt32(id),
                        name, Convert.ToInt32(level), _class, gender == "0" ? "male" : "female",
                        Convert.ToInt32(paragonLevel), this);


                    heroList.Add(hero);
                }

                // These keys are searched in the whole reply, and the first match wins.
                monstersKilled = Convert.ToInt32(GetValue(content, "\"monsters\" : "));
                elitesKilled = Convert.ToInt32(GetValue(content, "\"elites\" : "));
                lasthero = Convert.ToInt32(GetValue(content, "\"lastHeroPlayed\" : "));
            }

            /// <summary>
            /// Linear search for the hero whose ID matches lastHeroPlayed. Returns null before
            /// PopulateInformation or when there is no match.
            /// </summary>
            public Hero LastPlayedHero
            {
                get
                {
                    foreach (var h in heroList)
                    {
                        if (h.ID == lasthero) return h;
                    }
                    return null;
                }
            }
            public int MonstersKilled
            {
                get { return monstersKilled; }
            }

            public int ElitesKilled
            {
                get { return elitesKilled; }
            }


            public List<Hero> HeroList
            {
                get { return heroList; }
            }

            public int HeroNumber
            {
                get { return heroList.Count; }
            }

            /// <summary>
            /// Uses the first hero's picture. Throws ArgumentOutOfRangeException when the profile
            /// has no heroes.
            /// </summary>
            public Image HeadPicture
            {
                get
                {
                    return heroList[0].HeadPicture;
                }
            }

            /// <summary>
            /// Shows the tag text before '#' and the hero count. For example, "Abc#1234" with 3
            /// heroes shows "Abc" and 3. A tag without '#' gives pos -1, and Substring throws.
            /// </summary>
            public string ProfileDescription
            {
                get
                {
                    int pos = tag.IndexOf("#");
                    return string.Format("{0}，{1}位英雄", tag.Substring(0, pos), heroList.Count);
                }
            }

            public string ProfileDescription2
            {
                get
                {
                    return string.Format("击杀精英总数：{0}",  elitesKilled);
                }
            }

            public string Area { get => area; }
            public string Tag { get => tag; }
            public string NickName { get => nickName; }
        }

        /// <summary>
        /// Plain holder for a hero's stats. PopulateHeroData writes each property from the stats
        /// section of the hero JSON.
        /// </summary>
        public class Stat
        {
            int life;
            double damage;
            double attackSpeed;
            int armor;
            int strength;
            int dexterity;
            int vitality;
            int intelligence;
            int physicalResist;

            int fireResist;
            int coldResist;
            int lightningResist;
            int poisonResist;
            int arcaneResist;
            double critDamage;
            double damageIncrease;
            double critChance;
            double damageReduction;
            double blockChance;
            double thorns;
            double lifeSteal;
            double lifePerKill;
            double goldFind;
            double magicFind;
            int blockAmountMin;
            int blockAmountMax;
            double lifeOnHit;
            int primaryResource;
            int secondaryResource;


            public int Life { get => life; set => life = value; }
            public double Damage { get => damage; set => damage = value; }
            public double AttackSpeed { get => attackSpeed; set => attackSpeed = value; }
            public int Armor { get => armor; set => armor = value; }
            public int Strength { get => strength; set => strength = value; }
            public int Dexterity { get => dexterity; set => dexterity = value; }
            public int Vitality { get => vitality; set => vitality = value; }
            public int Intelligence { get => intelligence; set => intelligence = value; }
            public int PhysicalResist { get => physicalResist; set => physicalResist = value; }
            public int FireResist { get => fireResist; set => fireResist = value; }
            public int ColdResist { get => coldResist; set => coldResist = value; }
            public int LightningResist { get => lightningResist; set => lightningResist = value; }
            public int PoisonResist { get => poisonResist; set => poisonResist = value; }
            public int ArcaneResist { get => arcaneResist; set => arcaneResist = value; }
            public double CritDamage { get => critDamage; set => critDamage = value; }
            public double DamageIncrease { get => damageIncrease; set => damageIncrease = value; }
            public double CritChance { get => critChance; set => critChance = value; }
            public double DamageReduction { get => damageReduction; set => damageReduction = value; }
            public double BlockChance { get => blockChance; set => blockChance = value; }
            public double Thorns { get => thorns; set => thorns = value; }
            public double LifeSteal { get => lifeSteal; set => lifeSteal = value; }
            public double LifePerKill { get => lifePerKill; set => lifePerKill = value; }
            public double GoldFind { get => goldFind; set => goldFind = value; }
            public double MagicFind { get => magicFind; set => magicFind = value; }
            public int BlockAmountMin { get => blockAmountMin; set => blockAmountMin = value; }
            public int BlockAmountMax { get => blockAmountMax; set => blockAmountMax = value; }
            public double LifeOnHit { get => lifeOnHit; set => lifeOnHit = value; }
            public int PrimaryResource { get => primaryResource; set => primaryResource = value; }
            public int SecondaryResource { get => secondaryResource; set => secondaryResource = value; }
            public string Strength2 { 
                get 
                {
                    return this.Strength.ToString();
                }
            }
        }

        public class ProfileList : List<Profile>
        {
            public ProfileList()
                : base()
            {
            }
        }

        /// <summary>
        /// Appends one line in the same "area,tag,nickname" format that Profile(string) parses.
        /// gb2312 is used for both writing and reading so non-ASCII nicknames round-trip. No field
        /// may contain a comma.
        /// </summary>
        public static void AddProfile(string area,string tag, string nickname)
        {
            using (StreamWriter sw = new StreamWriter(Path.Combine(cachePath, "profile.txt"), true, Encoding.GetEncoding("gb2312")))
            {
                sw.WriteLine(area+","+tag + "," + nickname);
            }
        }

        public static void AddProfile(Profile profile)
        {
            AddProfile(profile.Area,profile.Tag, profile.NickName);
        }

        /// <summary>
        /// Returns each non-empty line of profile.txt as a raw string for Profile(string).
        /// Splitting on both CR and LF with empty entries removed skips blank lines. If the file is
        /// missing, the list is empty.
        /// </summary>
        public static List<string> GetProfiles()
        {
            string file = Path.Combine(cachePath, "profile.txt");
            List<string> list = new List<string>();
            if (File.Exists(file))
            {
                using (StreamReader sr = new StreamReader(file, Encoding.GetEncoding("gb2312")))
                {
                    string content = sr.ReadToEnd();
                    string[] values = content.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (var value in values)
                    {
                        list.Add(value);
                    }
                }
            }
            return list;
        }
    }
}
