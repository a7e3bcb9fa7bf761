/*
 * Turns one transition record into typed condition objects once, in the constructor, and then
 * checks them on each call to IsEligible. Each variable named in a condition is looked up in the
 * variable set to decide how its value is parsed. IsEligible then reads the live values of those
 * variables from AnimationVariables and compares them against the stored values.
 */
namespace MeltaNix
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;

    /// <summary>
    /// One transition. Its condition is a list of terms joined by ';': "Exit" (the source state's
    /// clip has run out) or a variable compared with a value, e.g. "CurrentStatus==3;AttackType>0".
    /// </summary>
    public class TransitionData
    {
        /// <summary>
        /// The operator is the span between the first and the last of these characters. This lets
        /// the parser handle one-character operators such as "&gt;" and two-character ones such as
        /// "&gt;=" or "!=".
        /// </summary>
        private static readonly char[] opChars = { '=', '!', '<', '>' };

        public int sourceStateID;
        public int destStateID;
        public TransitionPlayMode playMode;
        public float fadeLength;
        public bool hasExitTime;
        public List<AnimationCondition> conditions = new List<AnimationCondition>();

        public TransitionData(TransitionRecord record, AnimVariableSet vars)
        {
            sourceStateID = record.sourceStateID;
            destStateID = record.destStateID;
            // The play mode's text must match a TransitionPlayMode name exactly, or Enum.Parse
            // throws.
            playMode = (TransitionPlayMode) Enum.Parse(typeof(TransitionPlayMode), record.playMode);
            fadeLength = record.fadeLength;
            foreach (string term in record.condition.Split(';'))
            {
                if (term == "Exit")
                {
                    hasExitTime = true;
                    continue;
                }
                int opStart = term.IndexOfAny(opChars);
                // For "AttackType>=2", opStart is 10 ('>'), the last operator character is '=' at
                // 11, so valueStart is 12, op is ">=" and value is "2".
                int valueStart = term.LastIndexOfAny(opChars) + 1;
                string varName = term.Substring(0, opStart);
                string op = term.Substring(opStart, valueStart - opStart);
                string value = term.Substring(valueStart);
                // The variable's declared type picks the value type: "int" and "bool" map to their
                // own types, and any other type is read as a float.
                switch (vars.records.Find(v => v.name == varName).type)
                {
                    case "int":
                        conditions.Add(new AnimationConditionDataType<int> { varName = varName, operation = op, value = int.Parse(value) });
                        break;
                    case "bool":
                        conditions.Add(new AnimationConditionDataType<bool> { varName = varName, operation = op, value = bool.Parse(value) });
                        break;
                    default:
                        // Invariant culture makes "0.5" parse the same on devices whose locale
                        // uses a decimal comma.
                        conditions.Add(new AnimationConditionDataType<float> { varName = varName, operation = op, value = float.Parse(value, CultureInfo.InvariantCulture) });
                        break;
                }
            }
        }

        /// <summary>
        /// True when every condition holds; an exit transition also waits until the state has
        /// played all but exitFade seconds of its clip.
        /// </summary>
        public bool IsEligible(AnimationVariables vars, float exitFade)
        {
            // With curStateTime 2.0 and exitFade 0.3, an exit transition stays blocked until
            // curDeltaTime reaches 1.7.
            if (hasExitTime && vars.curDeltaTime < vars.curStateTime - exitFade)
            {
                return false;
            }
            foreach (AnimationCondition condition in conditions)
            {
                bool holds;
                switch (condition)
                {
                    case AnimationConditionDataType<int> c:
                        holds = Compare(vars.GetInteger(c.varName), c.value, c.operation);
                        break;
                    case AnimationConditionDataType<bool> c:
                        // Bools become 1 or 0 so that "==" and "!=" can go through the same float
                        // comparer.
                        holds = Compare(vars.GetBool(c.varName) ? 1 : 0, c.value ? 1 : 0, c.operation);
                        break;
                    default:
                        AnimationConditionDataType<float> f = (AnimationConditionDataType<float>) condition;
                        holds = Compare(vars.GetFloat(f.varName), f.value, f.operation);
                        break;
                }
                if (!holds)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Every value type is compared as a float. An operator outside these six only throws when
        /// the condition is evaluated, not when it is parsed.
        /// </summary>
        private static bool Compare(float a, float b, string op)
        {
            switch (op)
            {
                case "==": return a == b;
                case "!=": return a != b;
                case ">": return a > b;
                case "<": return a < b;
                case ">=": return a >= b;
                case "<=": return a <= b;
                default: throw new ArgumentException("Unknown condition operator " + op);
            }
        }
    }
}
