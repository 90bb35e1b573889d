/*
 * Checks Profile and Hero against stored game-server replies, with Stand.Use called at the start
 * of every test. It covers the account summary, a hero's skills, stats, items and sockets, tooltip
 * pages, error messages, reading from the download cache and Refresh. Two tests replace
 * WebRequest.DefaultWebProxy: one points it at a local socket that breaks off mid-reply, the other
 * at a GameServerStub serving edited data.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Stubs;
using Xunit;
using static Diablo3Rank.Helper;

namespace Diablo3Rank.Tests
{
    public class ApiTests
    {
        /// <summary>
        /// Loading goes in this order. Constructing Profile only parses the line.
        /// PopulateInformation fills HeroList and LastPlayedHero. Skills, stats and items appear
        /// only after PopulateHeroData.
        /// </summary>
        static Hero LoadLastPlayed(string line)
        {
            Profile profile = new Profile(line);
            profile.PopulateInformation();
            Hero hero = profile.LastPlayedHero;
            hero.PopulateHeroData();
            return hero;
        }

        [Fact]
        public void AccountSummaryListsHeroesLastPlayedAndKills()
        {
            Stand.Use();
            // The line is region, battle tag, nickname. ProfileDescription uses the part of the
            // tag before '#' and the number of heroes.
            Profile profile = new Profile("us,sampleuser#1000,示例玩家");
            profile.PopulateInformation();
            Assert.Equal(new[] { "莉拉", "阿拉里克" }, profile.HeroList.Select(h => h.Name));
            Assert.Equal(1001, profile.LastPlayedHero.ID);
            Assert.Equal("70 野蛮人(120)", profile.LastPlayedHero.LevelDescription);
            Assert.Equal(123456, profile.MonstersKilled);
            Assert.Equal("击杀精英总数：7890", profile.ProfileDescription2);
            Assert.Equal("sampleuser，2位英雄", profile.ProfileDescription);
        }

        [Fact]
        public void HeroDataReadsSkillsRunesStatsItemsColoursAndSockets()
        {
            Stand.Use();
            Hero hero = LoadLastPlayed("eu,hunter#2000,猎手");
            Assert.Equal("70 狩魔猎人(80)", hero.LevelDescription);
            // There are nine skill slots: six actives, then three passives, in reply order.
            Assert.Equal(9, hero.SkillList.Count);
            Assert.Equal(new[] { "飢餓之箭", "閃避射擊", "翻滾", "哨塔", "夥伴", "復仇之雨", "箭術", "彈道學", "穩定瞄準" },
                hero.SkillList.Select(s => s.SkillName));
            Assert.Equal("穿透", hero.SkillList[0].RuneName);
            // A passive has no rune, so RuneName is null, but its icon is still stored as a file.
            Assert.Null(hero.SkillList[8].RuneName);
            Assert.True(File.Exists(hero.SkillList[8].IconPath));
            Assert.Equal(201234, hero.Stat.Life);
            Assert.Equal(1.6, hero.Stat.AttackSpeed);
            Assert.Equal(0.41, hero.Stat.CritChance);
            Assert.Equal(500, hero.Stat.ArcaneResist);
            Assert.Equal(5432, hero.Stat.Dexterity);
            Assert.Equal(100, hero.Stat.PrimaryResource);
            Assert.Equal("長弓", hero.ItemList["mainhand"].Name);
            // Border pens follow the item's colour. The offhand has no colour, so its DisplayColor
            // and border background both stay null.
            Assert.Equal(Pens.Orange, hero.BorderBrushList["mainhand"]);
            Assert.Equal(Pens.White, hero.BorderBrushList["legs"]);
            Assert.NotNull(hero.ImageList["leftfinger"]);
            Assert.Null(hero.ItemList["offhand"].DisplayColor);
            Assert.Null(hero.BorderBackgroundList["offhand"]);
            // Socket holds one file path per socket. A socketless neck gives an empty list, not
            // null.
            Assert.Equal(2, hero.ItemList["torso"].Socket.Count);
            Assert.True(File.Exists(hero.ItemList["torso"].Socket[1]));
            Assert.Empty(hero.ItemList["neck"].Socket);
            Assert.NotNull(hero.Background);
        }

        [Fact]
        public void HeroWithFewerSkillsKeepsEmptySlots()
        {
            string cache = Stand.Use();
            string reply = File.ReadAllText(Path.Combine(Stand.Data, "us.battle.net", "api", "d3", "profile", "sampleuser-1000", "hero", "1001"));
            // Each cut runs from the separator before a named entry to the end of its array. This
            // leaves valid JSON with two actives and one passive fewer.
            int revenge = reply.IndexOf("}, {\n\"skill\" : {\n\"slug\" : \"revenge\"");
            reply = reply.Remove(revenge, reply.IndexOf("} ],\n\"passive\"") - revenge);
            int weaponsMaster = reply.IndexOf("}, {\n\"skill\" : {\n\"slug\" : \"weapons-master\"");
            reply = reply.Remove(weaponsMaster, reply.IndexOf("} ]\n},\n\"items\"") - weaponsMaster);
            // Saved under the hero's cached name, this edited reply is what the next load reads.
            File.WriteAllText(Path.Combine(cache, "1001.json"), reply);
            Hero hero = LoadLastPlayed("us,sampleuser#1000,示例玩家");
            // Missing skills leave null slots at fixed places: 4 and 5 among the actives, 8 among
            // the passives. An empty slot's Icon is the empty string.
            Assert.Equal(new[] { "猛擊", "順劈斬", "跳躍", "踐踏", null, null, "無情", "鋼鐵意志", null },
                hero.SkillList.Select(s => s.SkillName));
            Assert.Equal("", hero.SkillList[8].Icon);
        }

        [Fact]
        public void ItemAndSkillTooltipsCarryTheirPages()
        {
            Stand.Use();
            Hero hero = LoadLastPlayed("us,sampleuser#1000,示例玩家");
            // Item tooltips come from GetTooltip by slot. A skill tooltip is a whole HTML page
            // holding the skill's heading and a second one.
            Assert.Contains("<h3 class=\"\">戰甲</h3>", hero.GetTooltip("torso"));
            string page = hero.SkillList[1].Tooltip;
            Assert.StartsWith("<html>", page);
            Assert.Contains("<h3 class=\"\">順劈斬</h3>", page);
            Assert.Contains("<h3 class=\"\">迴旋</h3>", page);
        }

        [Fact]
        public void WrongFormatAndUnknownAccountAreRefusedWithTheirMessages()
        {
            Stand.Use();
            // Assert.Throws requires exactly System.Exception. A blank battle tag fails in the
            // constructor, while an unknown account fails only in PopulateInformation.
            Assert.Equal("profile格式不合法。应该是：地区,账号,昵称",
                Assert.Throws<Exception>(() => new Profile("us,,昵称")).Message);
            Assert.Equal("没找到这位基友，重新检查一下战网账号或者区域吧！",
                Assert.Throws<Exception>(() => new Profile("us,nobody#1,昵称").PopulateInformation()).Message);
        }

        [Fact]
        public void DownloadsAreReadFromTheCacheOnceFetched()
        {
            Stand.Use();
            Hero online = LoadLastPlayed("us,sampleuser#1000,示例玩家");
            // The servers are now unreachable, so an identical second load shows that every reply
            // and socket file came from the cache.
            Stand.Unreachable();
            Hero offline = LoadLastPlayed("us,sampleuser#1000,示例玩家");
            Assert.Equal(online.SkillList.Select(s => s.SkillName), offline.SkillList.Select(s => s.SkillName));
            Assert.Equal(online.Stat.Damage, offline.Stat.Damage);
            Assert.Equal(online.ItemList["torso"].Socket, offline.ItemList["torso"].Socket);
        }

        /// <summary>
        /// A proxy that answers one request with its headers and the start of the body, then drops
        /// the connection. Returns its port.
        /// </summary>
        static int DroppingProxy()
        {
            // Port 0 lets the system pick a free port, which is read from LocalEndpoint once the
            // listener has started.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            new Thread(() =>
            {
                Socket client = listener.AcceptSocket();
                StreamReader reader = new StreamReader(new NetworkStream(client));
                // Reads the request headers up to the blank line that ends them, then promises
                // 1000 body bytes but sends only one.
                while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                client.Send(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 1000\r\n\r\n{"));
                Thread.Sleep(500);
                // A zero linger makes Close reset the connection, so the transfer breaks instead
                // of ending cleanly. Stopping the listener limits the proxy to one request.
                client.LingerState = new LingerOption(true, 0);
                client.Close();
                listener.Stop();
            }) { IsBackground = true }.Start();
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        [Fact]
        public void ADownloadThatBreaksOffIsNotCached()
        {
            Stand.Use();
            // The current proxy is kept so that the second load goes through it again.
            IWebProxy stand = WebRequest.DefaultWebProxy;
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", DroppingProxy());
            // This load must return without throwing even though its reply broke off.
            new Profile("us,sampleuser#1000,示例玩家").PopulateInformation();
            WebRequest.DefaultWebProxy = stand;
            Profile profile = new Profile("us,sampleuser#1000,示例玩家");
            profile.PopulateInformation();
            // Two heroes show that the truncated reply was not cached for this load to reuse.
            Assert.Equal(2, profile.HeroNumber);
        }

        [Fact]
        public void RefreshReadsSkillsAndItemsFromTheNewReply()
        {
            Stand.Use();
            Hero hero = LoadLastPlayed("us,sampleuser#1000,示例玩家");
            // A fresh folder serves an edited copy of the hero reply, with the first skill changed
            // to cleave and the helm renamed.
            string reply = Path.Combine("us.battle.net", "api", "d3", "profile", "sampleuser-1000", "hero", "1001");
            string data = Stand.NewFolder();
            Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(data, reply)));
            File.WriteAllText(Path.Combine(data, reply), File.ReadAllText(Path.Combine(Stand.Data, reply))
                .Replace("skill/barbarian/bash", "skill/barbarian/cleave").Replace("鐵盔", "新盔"));
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", GameServerStub.Start(data));
            // Refresh must replace the lists, not append to them: there are still nine skills, now
            // with the new first skill and head item.
            hero.Refresh();
            Assert.Equal(9, hero.SkillList.Count);
            Assert.Equal("順劈斬", hero.SkillList[0].SkillName);
            Assert.Equal("新盔", hero.ItemList["head"].Name);
        }
    }
}
