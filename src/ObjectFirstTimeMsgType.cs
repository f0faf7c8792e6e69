/// <summary>
/// Enumerates three kinds of first-time message, such as visiting the store.
/// </summary>
public enum ObjectFirstTimeMsgType {
    VISIT_STORE,
    FIRST_CHALLENGE,

    PLAY_OBJECT_NAME
};
