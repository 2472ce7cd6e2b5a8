namespace EduUtils.GameUtil
{
    // Which values a Randomizer may draw: a drawn value is blocked until the rule is reset.
    public interface IRandomizerRule<T>
    {
        void addBlock(T arg);
        T getLastBlock();
        int getNumbersLeft();
        bool hasNumbersLeft();
        bool IsBlocked(T arg);
        void removeBlock(T arg);
        void Reset();
    }
}
