// Stand-in for the game's server (not in the project): answers the Client's "key|json" lines on loopback, state seeded from data.json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace GameServer
{
	public class Server
	{
		class Refused : Exception
		{
			public string Code;
			public Refused(string code, string message) : base(message) { Code = code; }
		}

		static readonly string[] Known = ("Login GetUser UpdateUser UpdateFriend UpdateDiamondUser GetAll GetAnnouncement CheckStamina " +
			"GetConditionDetail GetGameItem GetItem GetStageItem BuyItem StartStage GetStage FinishStage ContinueGame GetTeamList " +
			"GetPrincessUserList EditTeamList GetSlotPrice BuyTeamSlot GetGachaponNormal GetGachaponSpecial GetViewReward ConfirmReward " +
			"ConfirmRewardAll GetRankingByScore GetRankingByStage GetStarStage RedeemCode GetOpenLuckySpin GetLuckySpinDetail LuckySpin " +
			"RandomTipLoading ShareFB FBShareProfile ShopMessages CampaignLogin").Split(' ');
		static readonly JsonSerializerOptions Options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
		static readonly string Dir = Path.GetDirectoryName(typeof(Server).Assembly.Location);

		TcpListener listener;
		List<TcpClient> clients = new List<TcpClient>();
		object gate = new object();
		JsonObject data;
		Dictionary<int, JsonObject> users = new Dictionary<int, JsonObject>();
		Dictionary<string, int> ids = new Dictionary<string, int>();
		Dictionary<int, JsonObject> logs = new Dictionary<int, JsonObject>();
		int nextId = 1001, nextLog = 1, nextPid = 1, nextUrid = 1;
		Random rng = new Random(1);

		public int Port;

		public static Server Start(int port)
		{
			Server s = new Server();
			s.data = JsonNode.Parse(File.ReadAllText(Path.Combine(Dir, "data.json"))).AsObject();
			s.Port = port;
			s.Listen();
			return s;
		}

		// Listens on Port; after Stop() it is the server back up with its state.
		public void Listen()
		{
			listener = new TcpListener(IPAddress.Loopback, Port);
			listener.Start();
			Port = ((IPEndPoint)listener.LocalEndpoint).Port;
			Task.Factory.StartNew(Accept, TaskCreationOptions.LongRunning);
		}

		public void Stop()
		{
			listener.Stop();
			lock(clients)
			{
				foreach(TcpClient c in clients) c.Close();
				clients.Clear();
			}
		}

		void Accept()
		{
			while(true)
			{
				TcpClient c;
				try { c = listener.AcceptTcpClient(); }
				catch(Exception) { return; }
				lock(clients) clients.Add(c);
				Task.Factory.StartNew(() => Serve(c), TaskCreationOptions.LongRunning);
			}
		}

		void Serve(TcpClient c)
		{
			try
			{
				using(StreamReader r = new StreamReader(c.GetStream(), new UTF8Encoding(false)))
				using(StreamWriter w = new StreamWriter(c.GetStream(), new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" })
				{
					string line;
					while((line = r.ReadLine()) != null)
					{
						string answer = Handle(line);
						if(answer != null) w.WriteLine(answer);
					}
				}
			}
			catch(Exception) { }
			lock(clients) clients.Remove(c);
			c.Close();
		}

		// One request line in, one answer line out: "key|json", or "keyerror|json" with the key the client sent.
		public string Handle(string line)
		{
			line = line.Trim();
			if(line.Length == 0) return null;
			int bar = line.IndexOf('|');
			string key = (bar < 0 ? line : line.Substring(0, bar)).Trim();
			string name = key.TrimEnd("0123456789".ToCharArray()), table = string.Empty;
			int space = name.IndexOf(' ');
			if(space >= 0)
			{
				table = name.Substring(space + 1).Trim();
				name = name.Substring(0, space);
			}
			JsonNode answer;
			try
			{
				JsonObject req = (bar < 0 ? null : JsonNode.Parse(line.Substring(bar + 1)) as JsonObject) ?? new JsonObject();
				if(!Known.Contains(name)) throw new Refused("Unknown request", "The server does not know the request " + name + ".");
				lock(gate) answer = Answer(name, table, req);
			}
			catch(Refused e) { answer = Error(e.Code, e.Message); key += "error"; }
			catch(Exception e) { answer = Error("Server error", e.Message); key += "error"; }
			return key + "|" + answer.ToJsonString(Options).Replace("|", "\\u007C");
		}

		JsonNode Answer(string name, string table, JsonObject req)
		{
			if(name == "Login") return Login(req);
			JsonObject u;
			if(!users.TryGetValue(I(req, "id"), out u)) throw new Refused("Unknown user", "Please log in again.");
			Regen(u);
			switch(name)
			{
			case "GetUser": return View(u);
			case "UpdateUser":
				if(req["nickname"] != null) u["nickname"] = S(req, "nickname");
				return View(u);
			case "UpdateDiamondUser":
				Add(u, "diamond", I(req, "diamond"));
				return View(u);
			case "GetAll":
				JsonNode t = data["tables"][table];
				if(t == null) throw new Refused("Unknown table", "There is no table " + table + ".");
				return t.DeepClone();
			case "GetAnnouncement":
				JsonArray news = data["announcements"].DeepClone().AsArray();
				foreach(JsonNode n in news)
				{
					if(!S(n, "url").Contains("://")) n["url"] = new Uri(Path.Combine(Dir, S(n, "url"))).AbsoluteUri;
				}
				return news;
			case "CheckStamina":
				if(I(u, "stamina") <= 0) return new JsonObject { ["status"] = "stamina error", ["message"] = "You have no stamina left. One comes back every minute.", ["stamina"] = 0 };
				return new JsonObject { ["status"] = "success", ["stamina"] = I(u, "stamina") };
			case "GetConditionDetail": return Conditions(I(req, "map"), I(req, "stage"));
			case "GetGameItem":
			case "GetItem": return data["items"].DeepClone();
			case "GetStageItem": return new JsonObject { ["map"] = I(req, "map"), ["stage"] = I(req, "stage"), ["marbleItem"] = Stage(I(req, "map"), I(req, "stage"))["marbleItem"]?.DeepClone() };
			case "BuyItem": return Buy(u, req);
			case "StartStage":
				if(I(u, "stamina") <= 0) throw new Refused("Stamina", "You have no stamina left.");
				Add(u, "stamina", -1);
				logs[nextLog] = new JsonObject { ["user"] = I(u, "id"), ["map"] = I(req, "map"), ["stage"] = I(req, "stage") };
				return new JsonObject { ["status"] = "success", ["id"] = nextLog++, ["stamina"] = I(u, "stamina") };
			case "GetStage":
				JsonObject stage = Stage(I(req, "map"), I(req, "stage")).DeepClone().AsObject();
				stage.Remove("rules");
				return stage;
			case "FinishStage": return Finish(u, req);
			case "ContinueGame": return Ok();
			case "GetTeamList": return Team(u, false);
			case "GetPrincessUserList": return Team(u, true);
			case "EditTeamList": return EditTeam(u, I(req, "slot"), I(req, "p_id"));
			case "GetSlotPrice": return new JsonObject { ["status"] = "success", ["slot"] = I(u, "slots") + 1, ["price"] = I(data, "slotPrice") };
			case "BuyTeamSlot":
				if(I(u, "diamond") < I(data, "slotPrice")) throw new Refused("Insufficient funds", "A team slot costs " + I(data, "slotPrice") + " diamonds.");
				Add(u, "diamond", -I(data, "slotPrice"));
				Add(u, "slots", 1);
				return new JsonObject { ["status"] = "success", ["slot_count"] = I(u, "slots"), ["diamond"] = I(u, "diamond") };
			case "GetGachaponNormal":
			case "GetGachaponSpecial": return Gacha(u, name == "GetGachaponNormal", I(req, "slot"));
			case "GetViewReward": return u["rewards"].DeepClone();
			case "ConfirmReward":
				JsonArray rewards = u["rewards"].AsArray();
				JsonNode reward = rewards.FirstOrDefault(r => I(r, "urid") == I(req, "urid"));
				if(reward == null) throw new Refused("Reward", "This reward was already claimed.");
				rewards.Remove(reward);
				return Grant(u, S(reward, "type"), I(reward, "amount"));
			case "ConfirmRewardAll":
				JsonArray all = u["rewards"].AsArray();
				int count = all.Count;
				foreach(JsonNode r in all.ToList()) Grant(u, S(r, "type"), I(r, "amount"));
				all.Clear();
				JsonObject done = View(u);
				done["count"] = count;
				return done;
			case "GetRankingByScore": return Ranking(u, "score");
			case "GetRankingByStage": return Ranking(u, "stage");
			case "GetStarStage":
				JsonArray stars = new JsonArray();
				foreach(KeyValuePair<string, JsonNode> kv in u["stars"].AsObject())
				{
					string[] ms = kv.Key.Split('-');
					stars.Add(new JsonObject { ["map"] = int.Parse(ms[0]), ["stage"] = int.Parse(ms[1]), ["star"] = (int)Num(kv.Value), ["score"] = I(u["scores"], kv.Key) });
				}
				return stars;
			case "RedeemCode": return Redeem(u, S(req, "redeem").Trim().ToUpperInvariant());
			case "GetOpenLuckySpin": return new JsonObject { ["status"] = "success", ["IsOpenLuckySpin"] = L(u, "spinDay") != Now() / 86400 };
			case "GetLuckySpinDetail": return data["spin"].DeepClone();
			case "LuckySpin":
				if(L(u, "spinDay") == Now() / 86400) throw new Refused("Lucky spin", "Come back tomorrow for another spin.");
				u["spinDay"] = Now() / 86400;
				int no = rng.Next(data["spin"].AsArray().Count);
				JsonObject prize = data["spin"][no].DeepClone().AsObject();
				Grant(u, S(prize, "type"), I(prize, "amount"));
				prize["status"] = "success";
				prize["prizeNo"] = no;
				return prize;
			case "RandomTipLoading":
				JsonArray tips = data["tips"].AsArray();
				return new JsonObject { ["status"] = "success", ["tip"] = S(tips[rng.Next(tips.Count)]) };
			}
			return Ok();
		}

		JsonObject Login(JsonObject req)
		{
			string who = S(req, "fbid");
			if(who.Length == 0) who = S(req, "deviceuniqueid");
			long now = Now();
			int id;
			JsonObject u;
			if(ids.TryGetValue(who, out id))
			{
				u = users[id];
				u["daysSinceLogin"] = now / 86400 - L(u, "lastLogin") / 86400;
			}
			else
			{
				id = nextId++;
				ids[who] = id;
				u = data["user"].DeepClone().AsObject();
				users[id] = u;
				u["id"] = id;
				u["nickname"] = S(req, "nickname").Length > 0 ? S(req, "nickname") : S(u, "nickname") + id;
				u["staminaLastUpdated"] = now;
				u["daysSinceLogin"] = 1;
				foreach(JsonNode p in u["princesses"].AsArray()) p["p_id"] = nextPid++;
				foreach(JsonNode r in u["rewards"].AsArray()) r["urid"] = nextUrid++;
			}
			u["lastLogin"] = now;
			return View(u);
		}

		// The user as the game reads it (Login, GetUser): dateUtcNow and staminaLastUpdated as unix-seconds strings.
		JsonObject View(JsonObject u)
		{
			Regen(u);
			JsonObject v = new JsonObject { ["status"] = "success" };
			foreach(string k in new string[] { "id", "nickname", "coin", "diamond", "stamina", "map", "stage", "advStage", "daysSinceLogin" })
			{
				v[k] = u[k]?.DeepClone();
			}
			v["dateUtcNow"] = Now().ToString();
			v["staminaLastUpdated"] = L(u, "staminaLastUpdated").ToString();
			return v;
		}

		// Stamina comes back one per Stamina.regenSeconds up to Stamina.max (MainMenu_Timer counts the same minute).
		void Regen(JsonObject u)
		{
			JsonNode table = data["tables"]["Stamina"];
			int max = I(table, "max"), every = I(table, "regenSeconds"), stamina = I(u, "stamina");
			long now = Now(), last = L(u, "staminaLastUpdated");
			if(stamina >= max)
			{
				u["staminaLastUpdated"] = now;
				return;
			}
			long gain = (now - last) / every;
			if(gain <= 0) return;
			stamina = (int)Math.Min(max, stamina + gain);
			u["stamina"] = stamina;
			u["staminaLastUpdated"] = stamina >= max ? now : last + gain * every;
		}

		// The stage of {map, stage}; one the data lacks is the first stage of its map (or of map 1) renumbered.
		JsonObject Stage(int map, int stage)
		{
			JsonObject same = null, one = null;
			foreach(JsonNode s in data["stages"].AsArray())
			{
				if(I(s, "map") == map && I(s, "stage") == stage) return s.AsObject();
				if(I(s, "map") == map && same == null) same = s.AsObject();
				if(I(s, "map") == 1 && one == null) one = s.AsObject();
			}
			JsonObject c = (same ?? one).DeepClone().AsObject();
			c["map"] = map;
			c["stage"] = stage;
			c.Remove("rules");
			return c;
		}

		JsonArray Conditions(int map, int stage)
		{
			JsonArray rows = new JsonArray();
			JsonNode conditions = Stage(map, stage)["condition"];
			foreach(JsonNode c in conditions == null ? new JsonArray() : conditions.AsArray())
			{
				foreach(KeyValuePair<string, JsonNode> kv in c.AsObject())
				{
					rows.Add(new JsonObject { ["map"] = map, ["stage"] = stage, ["detail"] = string.Format(S(data["conditionText"], kv.Key), S(kv.Value)) });
				}
			}
			if(rows.Count == 0) rows.Add(new JsonObject { ["map"] = map, ["stage"] = stage, ["detail"] = "Reach the score to clear the stage." });
			return rows;
		}

		JsonObject Buy(JsonObject u, JsonObject req)
		{
			int total = 0;
			JsonNode wanted = req["itemid"];
			foreach(JsonNode id in wanted is JsonArray ? wanted.AsArray() : new JsonArray())
			{
				JsonNode item = data["items"].AsArray().FirstOrDefault(i => I(i, "id") == (int)Num(id));
				if(item == null) throw new Refused("Unknown item", "There is no item " + S(id) + ".");
				total += I(item, "price");
			}
			if(I(u, "coin") < total) throw new Refused("Insufficient funds", "Need " + (total - I(u, "coin")) + " more coins to buy these items.");
			Add(u, "coin", -total);
			return new JsonObject { ["status"] = "success", ["coin"] = I(u, "coin") };
		}

		// Success when the sent score reaches minScore; stars at minScore, 1.5x and 2x; the stage's rules give the extras.
		JsonObject Finish(JsonObject u, JsonObject req)
		{
			JsonObject log;
			if(!logs.TryGetValue(I(req, "logid"), out log) || I(log, "user") != I(u, "id")) throw new Refused("Unknown game", "This game was not started.");
			int map = I(log, "map"), stage = I(log, "stage"), score = I(req, "score"), coins = I(req, "coinReceived");
			JsonObject st = Stage(map, stage), rules = st["rules"] as JsonObject ?? new JsonObject();
			JsonObject stars = u["stars"].AsObject(), best = u["scores"].AsObject();
			int min = I(st, "minScore"), before = I(stars, map + "-" + stage);
			bool ok = score >= min, first = ok && stars[map + "-" + stage] == null;
			int star = !ok ? 0 : score >= 2 * min ? 3 : 2 * score >= 3 * min ? 2 : 1;
			Add(u, "coin", coins);
			JsonObject a = new JsonObject { ["status"] = "success", ["success"] = ok ? 1 : 0, ["star"] = star, ["score"] = score,
				["finalScore"] = I(req, "finalScore"), ["coinReceived"] = coins, ["IsShowEffect"] = false, ["IsSpinBonusStage"] = false,
				["IsShowPerfectStar"] = false, ["diamondReceived"] = 0 };
			if(ok)
			{
				stars[map + "-" + stage] = Math.Max(before, star);
				best[map + "-" + stage] = Math.Max(I(best, map + "-" + stage), score);
				if(map == 0)
				{
					if(stage >= I(u, "advStage")) u["advStage"] = stage + 1;
				}
				else if(map * 100 + stage >= I(u, "map") * 100 + I(u, "stage"))
				{
					bool last = stage >= 7 && map < 7;
					u["map"] = last ? map + 1 : map;
					u["stage"] = last ? 1 : Math.Min(stage + 1, 7);
				}
				if(first && I(rules, "giftPrincess") > 0)
				{
					AddPrincess(u, I(rules, "giftPrincess"));
					a["IsShowEffect"] = true;
				}
				if(star == 3 && before < 3 && I(rules, "perfectDiamond") > 0)
				{
					Add(u, "diamond", I(rules, "perfectDiamond"));
					a["IsShowPerfectStar"] = true;
					a["diamondReceived"] = I(rules, "perfectDiamond");
				}
				if(rules["bonusSpin"] != null)
				{
					Grant(u, S(rules["bonusSpin"], "type"), I(rules["bonusSpin"], "amount"));
					a["IsSpinBonusStage"] = true;
					a["BonusStageResult"] = rules["bonusSpin"].DeepClone();
				}
			}
			a["coin"] = I(u, "coin");
			return a;
		}

		JsonObject Team(JsonObject u, bool all)
		{
			JsonArray list = new JsonArray();
			foreach(JsonNode p in u["princesses"].AsArray())
			{
				if(all || I(p, "slot") > 0) list.Add(Row(p));
			}
			return new JsonObject { ["status"] = "success", ["slot_count"] = I(u, "slots"), ["princess_list"] = list };
		}

		JsonObject EditTeam(JsonObject u, int slot, int pid)
		{
			JsonArray mine = u["princesses"].AsArray();
			JsonNode who = mine.FirstOrDefault(p => I(p, "p_id") == pid);
			if(slot < 1 || slot > I(u, "slots")) throw new Refused("Team", "Slot " + slot + " is not open.");
			if(pid != 0 && who == null) throw new Refused("Team", "You have no such princess.");
			foreach(JsonNode p in mine)
			{
				if(I(p, "slot") == slot) p["slot"] = 0;
			}
			if(who != null) who["slot"] = slot;
			return Team(u, false);
		}

		// A princess as Princess.Set reads her: princess_id = her base id + level - 1, skill_id = skill + level ("atk1000"+"1").
		JsonObject Row(JsonNode p)
		{
			int b = I(p, "base"), lv = I(p, "lv");
			JsonNode c = data["princesses"].AsArray().First(x => I(x, "princess_id") == b);
			return new JsonObject { ["p_id"] = I(p, "p_id"), ["slot_order"] = I(p, "slot") > 0 ? (JsonNode)I(p, "slot") : null,
				["name"] = S(c, "name"), ["details"] = S(c, "details"), ["princess_id"] = b + lv - 1, ["type_id"] = I(c, "type_id"),
				["skill_id"] = S(c, "skill") + lv, ["skill_lv"] = lv, ["skill_value"] = Num(c["skill_value"]) + Num(c["skill_up"]) * (lv - 1),
				["delay"] = Num(c["delay"]), ["lv_count"] = 0, ["skill_lvup"] = 1 };
		}

		// A new princess joins at level 1; one the user has already levels up (IsUpLv).
		JsonObject AddPrincess(JsonObject u, int princessId)
		{
			int b = princessId / 1000 * 1000;
			if(!data["princesses"].AsArray().Any(x => I(x, "princess_id") == b)) throw new Refused("Unknown princess", "There is no princess " + princessId + ".");
			JsonNode p = u["princesses"].AsArray().FirstOrDefault(x => I(x, "base") == b);
			bool up = p != null;
			if(up)
			{
				p["lv"] = Math.Min(7, I(p, "lv") + 1);
			}
			else
			{
				p = new JsonObject { ["p_id"] = nextPid++, ["base"] = b, ["lv"] = 1, ["slot"] = 0 };
				u["princesses"].AsArray().Add(p);
			}
			JsonObject r = Row(p);
			r["status"] = "success";
			r["IsUpLv"] = up;
			return r;
		}

		JsonObject Gacha(JsonObject u, bool normal, int slot)
		{
			string money = normal ? "coin" : "diamond";
			int cost = I(data["gacha"], money);
			if(I(u, money) < cost) throw new Refused("Insufficient funds", "A draw costs " + cost + " " + money + ".");
			Add(u, money, -cost);
			JsonArray all = data["princesses"].AsArray();
			JsonObject r = AddPrincess(u, I(all[rng.Next(all.Count)], "princess_id"));
			r["isNormal"] = normal;
			r["slot"] = slot;
			r["coin"] = I(u, "coin");
			r["diamond"] = I(u, "diamond");
			return r;
		}

		JsonObject Grant(JsonObject u, string type, int amount)
		{
			if(type == "princess") return AddPrincess(u, amount);
			if(type != "coin" && type != "diamond" && type != "stamina") throw new Refused("Reward", "Unknown reward " + type + ".");
			Add(u, type, amount);
			JsonObject v = View(u);
			v["type"] = type;
			v["amount"] = amount;
			return v;
		}

		JsonObject Redeem(JsonObject u, string code)
		{
			JsonNode r = data["redeem"][code];
			if(r == null) throw new Refused("Redeem", "This code is not valid.");
			JsonArray used = u["redeemed"].AsArray();
			if(used.Any(x => S(x) == code)) throw new Refused("Redeem", "This code was already used.");
			used.Add(code);
			Grant(u, S(r, "type"), I(r, "amount"));
			return new JsonObject { ["status"] = "success", ["code"] = "Redeem", ["message"] = S(r, "message") };
		}

		// [0] world rows, [1] my world row, [2] friend rows, [3] my friend row; rows {rank, nickname, value}.
		JsonArray Ranking(JsonObject u, string field)
		{
			long mine = field == "score" ? u["scores"].AsObject().Sum(kv => (long)Num(kv.Value)) : (I(u, "map") - 1) * 7 + I(u, "stage");
			List<Tuple<string, long, bool, bool>> rows = data["ranking"].AsArray()
				.Select(r => Tuple.Create(S(r, "nickname"), L(r, field), r["friend"] != null && r["friend"].GetValueKind() == JsonValueKind.True, false)).ToList();
			rows.Add(Tuple.Create(S(u, "nickname"), mine, true, true));
			JsonArray world = new JsonArray(), friends = new JsonArray();
			JsonNode myWorld = null, myFriend = null;
			foreach(Tuple<string, long, bool, bool> r in rows.OrderByDescending(x => x.Item2))
			{
				world.Add(new JsonObject { ["rank"] = world.Count + 1, ["nickname"] = r.Item1, ["value"] = r.Item2.ToString() });
				if(r.Item4) myWorld = world[world.Count - 1].DeepClone();
				if(!r.Item3) continue;
				friends.Add(new JsonObject { ["rank"] = friends.Count + 1, ["nickname"] = r.Item1, ["value"] = r.Item2.ToString() });
				if(r.Item4) myFriend = friends[friends.Count - 1].DeepClone();
			}
			return new JsonArray(world, myWorld, friends, myFriend);
		}

		static JsonObject Ok() { return new JsonObject { ["status"] = "success" }; }
		static JsonObject Error(string code, string message) { return new JsonObject { ["status"] = "error", ["code"] = code, ["message"] = message }; }
		static long Now() { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }
		static void Add(JsonObject o, string k, int n) { o[k] = I(o, k) + n; }
		static int I(JsonNode o, string k) { return (int)Num(o == null ? null : o[k]); }
		static long L(JsonNode o, string k) { return (long)Num(o == null ? null : o[k]); }
		static string S(JsonNode o, string k) { return S(o == null ? null : o[k]); }

		// Numbers and strings as the client may send them (JSONObject prints numbers as floats).
		static double Num(JsonNode v)
		{
			double d;
			return double.TryParse(S(v), NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0;
		}

		static string S(JsonNode v)
		{
			if(v == null) return string.Empty;
			return v.GetValueKind() == JsonValueKind.String ? v.GetValue<string>() : v.ToJsonString();
		}
	}
}
