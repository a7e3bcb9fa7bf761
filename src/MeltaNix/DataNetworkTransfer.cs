/*
 * Converts a player's save to and from SimpleJSON by reflection, with no per-field code.
 * ToJsonClass walks the object through ToNode, which turns each field into a key and recurses into
 * nested objects, dictionaries and lists. ToThis and ToUserData walk a node back through FromNode,
 * guided by the field types. Enums and whole numbers travel as integers, while floats and bools
 * keep their own kinds. Each branch of ToNode must stay matched by a branch of FromNode that reads
 * the same shape back.
 */
namespace MeltaNix
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Reflection;
    using SimpleJSON;

    /// <summary>
    /// The save data exchanged with the cloud.
    /// </summary>
    public class DataNetworkTransfer
    {
        /// <summary>
        /// Everything a player keeps between sessions. As JSON every public field is a key of the
        /// same name; collections are objects keyed by dictionary key or list index.
        /// </summary>
        public class UserSaveData
        {
            public string udid, fbid, twid, ggid;
            public string countryCode = string.Empty;
            public string dataEvent = string.Empty;
            public string dataPreviewZombie = string.Empty;
            public string dataPreviewZombieTemp = string.Empty;
            public int level, XP, currSkull, curLevelBossMission, curIndexMission, countBattleInit;
            public int levelQuestMission = DefaultValues.Default_Level;
            public int tutorialStep, dayHaveBonusMission, playBatleTime, idGunSale, curArmor;
            public int grenadesCount, aidKitCount, gameMoney, payMoney;
            public int userType, tapjoyMoney, sessionId, numberOf100Pack, numberOf50Pack, moneyGameRewardLimit;
            public int langUse = (int)LanguageCountry.US;
            public int dayFirstGetGift, countLastDayGift, numPeopleInvited, dayGetFreeFB, playFreeSpinTime, showDamageType;
            public float sensitivity;
            public long timeSaleEnd, lastTimeOpenStarterPack;
            public long[] lastTimeFreeSpin;
            public float[] remainFreeSpinTime;
            public bool isSynchonized, isEnableSoundBG, isEnableSoundEffect, isAutoBuyAmmo, skipTracking;
            public bool isShowedStarterPack, isBoughtStarterPack, isRate5OK;
            public bool isReceiveGoldLiked, isFirstInvited, isReceiveGoldInvited;
            public bool isFirstIAPSession = true;
            public Dictionary<int, int> inventory = new Dictionary<int, int>();
            public Dictionary<int, int> unlockinventory = new Dictionary<int, int>();
            public Dictionary<int, int> ammoInventory = new Dictionary<int, int>();
            public Dictionary<int, int> equipedItems = new Dictionary<int, int>();
            public Dictionary<int, int> inventoryBoostItem = new Dictionary<int, int>();
            public Dictionary<int, int> questLoopCount = new Dictionary<int, int>();
            public Dictionary<int, int> achievementLoopCount = new Dictionary<int, int>();
            public Dictionary<int, BattleIconSlot> dicMission = new Dictionary<int, BattleIconSlot>();
            public Dictionary<int, ArmorData> armor = new Dictionary<int, ArmorData>();
            public Dictionary<string, int> eventItems = new Dictionary<string, int>();
            /// <summary>
            /// Each AchievementType key is written as its number in text and read back through
            /// FromNode's enum branch.
            /// </summary>
            public Dictionary<AchievementType, int> currAchievementData = new Dictionary<AchievementType, int>();
            public Dictionary<int, QuestMissionData> questMissionData = new Dictionary<int, QuestMissionData>();
            public Dictionary<int, bool> questReceivedStatus = new Dictionary<int, bool>();
            public Dictionary<int, string> inventoryOverHeat = new Dictionary<int, string>();
            public List<int> listAchievedId = new List<int>();
            public List<int> listBattleWaitInit = new List<int>();
            public List<string> usedGiftCode = new List<string>();

            public static void ToUserData(JsonNode node, UserSaveData data)
            {
                data.ToThis(node);
            }

            public JsonObject ToJsonClass()
            {
                return (JsonObject)ToNode(this);
            }

            /// <summary>
            /// Overwrites the fields present in the JSON; the others keep their values.
            /// </summary>
            public void ToThis(JsonNode node)
            {
                FromNode(node, GetType(), this);
            }

            private static JsonNode ToNode(object value)
            {
                // A string is tested first because it is also IEnumerable. Otherwise it would be
                // written character by character under positional keys.
                if (value == null || value is string)
                {
                    return (string)value;
                }
                Type type = value.GetType();
                // Starts as an object so the dictionary, list and field branches can add keys to
                // it. ToJsonClass's cast relies on UserSaveData landing in the field branch.
                JsonNode node = new JsonObject();
                // Bool and float are tested before the general primitive branch. There
                // Convert.ToInt64 would turn true into 1 and a sensitivity of 0.75f into 1.
                if (value is bool)
                {
                    node = new JsonNode();
                    node.AsBool = (bool)value;
                }
                else if (value is float)
                {
                    node = new JsonNode();
                    node.AsFloat = (float)value;
                }
                else if (type.IsPrimitive || type.IsEnum)
                {
                    node = new JsonNode();
                    // Enums are stored by their underlying value, not their name.
                    node.AsLong = Convert.ToInt64(value);
                }
                else if (value is IDictionary)
                {
                    // Tested before IEnumerable, which a dictionary also is. Otherwise its entries
                    // would be written as DictionaryEntry objects under positional keys.
                    foreach (DictionaryEntry entry in (IDictionary)value)
                    {
                        // Non-string keys become their number in text, so an inventory of {3: 2}
                        // is written as {"3": 2}.
                        node[entry.Key is string ? (string)entry.Key : Convert.ToInt64(entry.Key).ToString()] = ToNode(entry.Value);
                    }
                }
                else if (value is IEnumerable)
                {
                    int index = 0;
                    foreach (object item in (IEnumerable)value)
                    {
                        node[(index++).ToString()] = ToNode(item);
                    }
                }
                else
                {
                    // Type.GetFields with no arguments returns only public fields, so private
                    // state is never written.
                    foreach (FieldInfo field in type.GetFields())
                    {
                        node[field.Name] = ToNode(field.GetValue(value));
                    }
                }
                return node;
            }

            private static object FromNode(JsonNode node, Type type, object target)
            {
                if (type == typeof(string))
                {
                    return (string)node;
                }
                if (type.IsEnum)
                {
                    // Mirrors ToNode writing enums as numbers. Enum.ToObject accepts a number that
                    // matches no declared member.
                    return Enum.ToObject(type, node.AsLong);
                }
                if (type == typeof(bool))
                {
                    return node.AsBool;
                }
                if (type.IsPrimitive)
                {
                    // Parses the node's text with the invariant culture, so "0.75" reads as 0.75
                    // even where the device locale uses a decimal comma. Text that is not a valid
                    // number of the type, such as "2.5" for an int field, throws FormatException.
                    return Convert.ChangeType((string)node, type, CultureInfo.InvariantCulture);
                }
                // Arrays are handled before the IList branch, which they also match, because a
                // fixed-size array rejects Add. A new array is sized to the node's child count, so
                // three children give remainFreeSpinTime a length of 3.
                if (type.IsArray)
                {
                    Array array = Array.CreateInstance(type.GetElementType(), node.Count);
                    int index = 0;
                    // Children are taken in order and their keys are ignored; the same holds for
                    // lists below.
                    foreach (JsonNode child in node.Children)
                    {
                        array.SetValue(FromNode(child, type.GetElementType(), null), index++);
                    }
                    return array;
                }
                // Only the top-level call passes a target; every nested call passes null. A
                // dictionary or list present in the JSON therefore replaces the field's old one
                // instead of merging into it. A new instance needs a parameterless constructor.
                object result = target ?? Activator.CreateInstance(type);
                // For Dictionary<K,V> this gives the key and value types; for List<T>, its element
                // type.
                Type[] args = type.GetGenericArguments();
                if (result is IDictionary)
                {
                    // Each key arrives as text and goes through FromNode with the key type, so "3"
                    // becomes int 3. Keys equal after conversion keep the later value.
                    foreach (KeyValuePair<string, JsonNode> pair in node)
                    {
                        ((IDictionary)result)[FromNode(pair.Key, args[0], null)] = FromNode(pair.Value, args[1], null);
                    }
                }
                else if (result is IList)
                {
                    foreach (JsonNode child in node.Children)
                    {
                        ((IList)result).Add(FromNode(child, args[0], null));
                    }
                }
                else
                {
                    foreach (FieldInfo field in type.GetFields())
                    {
                        // A missing key leaves the field unchanged: on the top-level object it
                        // keeps its existing value, on a nested one the new instance's default.
                        if (node[field.Name] != null)
                        {
                            field.SetValue(result, FromNode(node[field.Name], field.FieldType, null));
                        }
                    }
                }
                return result;
            }
        }
    }
}
