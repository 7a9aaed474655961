// Part of the stand-in host (stubs/Host): builds a campaign from the world file, as the game builds its
// world. Not the game's code.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.SandBox.CampaignBehaviors;
using TaleWorlds.CampaignSystem.SandBox.GameComponents;
using TaleWorlds.CampaignSystem.SandBox.GameComponents.Map;
using TaleWorlds.CampaignSystem.SandBox.GameComponents.Party;
using TaleWorlds.Core;
using TaleWorlds.Library;
using TaleWorlds.Localization;
using TaleWorlds.ObjectSystem;

namespace Host;

public static class World
{
    public static Campaign Load(string path)
    {
        XElement root = XDocument.Load(path).Root;
        Campaign campaign = new Campaign { Hour = (float)root.Attribute("hour") };
        Dictionary<string, MBObjectBase> ids = new();
        T Get<T>(XElement e, string attribute) where T : MBObjectBase => e.Attribute(attribute) == null ? null : (T)ids[e.Attribute(attribute).Value];
        T Add<T>(XElement e, T obj, List<T> list) where T : MBObjectBase
        {
            obj.StringId = (string)e.Attribute("id");
            ids[obj.StringId] = obj;
            list?.Add(obj);
            return obj;
        }
        TextObject Name(XElement e) => new TextObject((string)e.Attribute("name"));
        bool Is(XElement e, string attribute) => (bool?)e.Attribute(attribute) ?? false;
        // "grain:2 wool:1": ids and amounts
        IEnumerable<(string Id, int Amount)> Counts(XElement e, string attribute) => ((string)e.Attribute(attribute) ?? "")
            .Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(c => (c.Split(':')[0], int.Parse(c.Split(':')[1])));
        ItemCategory Category(string id) => ids.TryGetValue("category:" + id, out MBObjectBase c) ? (ItemCategory)c : (ItemCategory)(ids["category:" + id] = new ItemCategory { StringId = id });

        foreach (XElement e in root.Elements("Culture"))
            Add(e, new CultureObject(), null);
        foreach (XElement e in root.Elements("Item"))
            Add(e, new ItemObject { Name = Name(e), ItemCategory = Category((string)e.Attribute("category")), Value = (int)e.Attribute("price") }, campaign.Items);
        foreach (XElement e in root.Elements("WorkshopType"))
        {
            WorkshopType type = Add(e, new WorkshopType { Name = Name(e) }, null);
            foreach (XElement p in e.Elements("Production"))
            {
                WorkshopType.Production production = new WorkshopType.Production();
                production.Inputs.AddRange(Counts(p, "inputs").Select(c => (Category(c.Id), c.Amount)));
                production.Outputs.AddRange(Counts(p, "outputs").Select(c => (Category(c.Id), c.Amount)));
                type.Productions.Add(production);
            }
        }
        foreach (XElement e in root.Elements("Kingdom"))
            Add(e, new Kingdom { Name = Name(e) }, campaign.Kingdoms);
        foreach (XElement e in root.Elements("Clan"))
            Add(e, new Clan { Name = Name(e), InformalName = Name(e), Culture = Get<CultureObject>(e, "culture"), Kingdom = Get<Kingdom>(e, "kingdom"), IsBanditFaction = Is(e, "bandit") }, campaign.Clans);
        foreach (XElement e in root.Elements("Hero"))
            Add(e, new Hero { Name = Name(e), Clan = Get<Clan>(e, "clan"), Gold = (int)e.Attribute("gold"), IsNoble = Is(e, "noble"), IsNotable = Is(e, "notable"), IsTemplate = Is(e, "template"), IsAlive = !Is(e, "dead"), Age = (float?)e.Attribute("age") ?? 30 }, campaign.Heroes);
        foreach (XElement e in root.Elements("Hero"))
            ((Hero)ids[(string)e.Attribute("id")]).Spouse = Get<Hero>(e, "spouse");
        foreach (XElement e in root.Elements("Clan"))
            ((Clan)ids[(string)e.Attribute("id")]).Leader = Get<Hero>(e, "leader");
        foreach (XElement e in root.Elements("Kingdom"))
            ((Kingdom)ids[(string)e.Attribute("id")]).RulingClan = Get<Clan>(e, "rulingClan");
        foreach (XElement e in root.Elements("Settlement"))
        {
            Settlement settlement = Add(e, new Settlement { Name = Name(e), OwnerClan = Get<Clan>(e, "owner") }, campaign.Settlements);
            string type = (string)e.Attribute("type");
            if (type == "village")
            {
                settlement.Village = new Village { VillageType = new VillageType { PrimaryProduction = Get<ItemObject>(e, "product") } };
                continue;
            }
            settlement.Town = new Town { Settlement = settlement, IsTown = type == "town", Gold = (int?)e.Attribute("gold") ?? 0 };
            settlement.OwnerClan.Fortifications.Add(settlement.Town);
            foreach ((string item, int amount) in Counts(e, "market"))
                settlement.Town.Owner.ItemRoster.AddToCounts((ItemObject)ids[item], amount);
            foreach (XElement w in e.Elements("Workshop"))
                settlement.Town.Workshops.Add(new Workshop { Settlement = settlement, WorkshopType = Get<WorkshopType>(w, "type"), Owner = Get<Hero>(w, "owner"), Capital = (int)w.Attribute("capital") });
        }
        foreach (XElement e in root.Elements("Party"))
        {
            MobileParty party = Add(e, new MobileParty { Name = Name(e), LeaderHero = Get<Hero>(e, "leader"), MemberCount = (int)e.Attribute("members"), Morale = (float)e.Attribute("morale"), Behavior = (string)e.Attribute("behavior"), Position = new Vec2 { X = (float?)e.Attribute("x") ?? 0, Y = (float?)e.Attribute("y") ?? 0 } }, campaign.MobileParties);
            foreach ((string item, int amount) in Counts(e, "items"))
                party.Party.ItemRoster.AddToCounts((ItemObject)ids[item], amount);
        }
        foreach (XElement e in root.Elements("Army"))
        {
            Army army = new Army { Name = Name(e), LeaderParty = Get<MobileParty>(e, "leader") };
            army.Parties.AddRange(((string)e.Attribute("parties")).Split(' ').Select(p => (MobileParty)ids[p]));
            Get<Kingdom>(e, "kingdom").Armies.Add(army);
        }
        foreach (XElement e in root.Elements("War"))
        {
            IFaction a = (IFaction)ids[(string)e.Attribute("a")], b = (IFaction)ids[(string)e.Attribute("b")];
            (a as Kingdom)?.Stances.Add(new StanceLink { Faction2 = b, IsAtWar = true });
            (b as Kingdom)?.Stances.Add(new StanceLink { Faction2 = a, IsAtWar = true });
        }
        campaign.MainHero = Get<Hero>(root, "mainHero");
        campaign.Models.AddRange(new TaleWorlds.CampaignSystem.ComponentInterfaces.GameModel[] { new DefaultMarriageModel(), new DefaultPregnancyModel(), new DefaultCharacterDevelopmentModel(), new DefaultMapWeatherModel(), new DefaultBattleRewardModel(), new DefaultPartyMoraleModel() });
        campaign.Behaviors.Add(new GarrisonTroopsCampaignBehavior());
        campaign.Behaviors.Add(new WorkshopsCampaignBehavior());
        return campaign;
    }
}
