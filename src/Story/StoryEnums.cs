namespace Story
{
    /// <summary>
    /// What the story player's information window asks or shows: the skip confirmation, the read
    /// reward, or the prompt to read the next story.
    /// </summary>
    public enum StoryInformationType
    {
        Skip,
        Reward,
        NextStory
    }

    /// <summary>
    /// The kind of commands an S3StoryCommandQueue gathers to play together. The manager makes its
    /// character queue as CharaOn, and the queue plays the kind it names CHARACTER: one kind.
    /// </summary>
    public enum S3StoryCommandQueueType
    {
        CHARACTER,
        CharaOn = CHARACTER,
        CharaHeadEffect
    }

    /// <summary>
    /// The kind of a story sound file, read off its extension (S3StoryV3TableDef_Sounds).
    /// </summary>
    public enum AssetType
    {
        Default,
        SoundMP3,
        SoundWAV
    }

    /// <summary>
    /// The drop type codes of a present (MST_Present's DropTypeCode) that the story's reward rows
    /// show: 1 piece, 2 rare piece, 3 crown star, 4 event coin, 5 card, 6 item, then the kinds the
    /// reward list does not expect.
    /// </summary>
    public enum Present_DropType_Defines
    {
        Point = 1,
        Jewel,
        Gem,
        eventPoint,
        Card,
        Item,
        Ring,
        Orb,
        Survey,
        Title
    }
}
