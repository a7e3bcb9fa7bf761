/*
 * Holds a typed condition as a variable name, a value and an operation string.
 */
namespace MeltaNix
{
    public class AnimationConditionDataType<VarType> : AnimationCondition
    {
        public string varName;
        public VarType value;
        public string operation;
    }
}
