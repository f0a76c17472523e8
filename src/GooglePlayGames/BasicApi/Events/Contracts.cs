namespace GooglePlayGames.BasicApi.Events
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Values start at 1, so default(EventVisibility) is neither Hidden nor Revealed.
    /// </summary>
    public enum EventVisibility
    {
        /// <summary>
        /// The event is capable of taking on progress increments,
        /// but not present in the UI. Hidden events must be
        /// revealed before they can be displayed in a game UI. Unless
        /// an event is explicitly flagged as such, it will not be
        /// present in any UI.
        /// </summary>
        Hidden = 1,

        /// <summary>
        /// The event is ready to be displayed in game UIs, pending
        /// access to the game state. Revealed events will not be
        /// displayed in the UI until the players access the game
        /// state on a surface where the event can be displayed.
        /// </summary>
        Revealed = 2
    }

    /// <summary>
    /// At its core an event represents something interesting that
    /// occurs in a game run such as a boss battle or treasure chest.
    /// Events in the Games platform operate as trackers in that they
    /// are guaranteed to start at 0 progress for a player (assuming
    /// they've never had that event before) and they cannot ever
    /// decrease. Using a tibia type infinite dungeon exploration game
    /// as an example, events could represent monsters being battled.
    /// Each time a monster was defeated, the event would be
    /// incremented by one to let the player know that they'd
    /// defeated one. When the player logged in
    /// again, events would be fetched to show fun visualizations
    /// or content updates.
    ///
    /// Event Grouping
    ///
    /// Events in the Games platform support grouping. The main
    /// mechanism for this grouping is the Event ID. For example
    /// kills_unethical and kills_ethical could be used as the
    /// parallel ids for good aligned kills and evil aligned kills.
    /// In addition to the use of event id, any display format
    /// for an event can be included in the IEvent and no particular
    /// formatting or grouping is expected by platform.
    /// </summary>
    public interface IEventsClient
    {
        /// <summary>
        /// Fetches all events for the player/app combinations and
        /// resolves the callback with that data. The callback will
        /// always return a non-null list with zero or more events.
        /// In the event of any error, an empty list will be returned.
        /// </summary>
        /// <param name="source">Where the event information would be
        /// fetched from.</param>
        /// <param name="callback">Callback.</param>
        void FetchAllEvents(DataSource source,
            Action<ResponseStatus, List<IEvent>> callback);

        /// <summary>
        /// Fetch a single event for the player/app combinations and
        /// resolves the callback with that data. The callback will
        /// always return a non-null for the event, but in the event
        /// of any error it will have an Id of the empty string.
        /// </summary>
        /// <param name="source">Where the event would be
        /// fetched from.</param>
        /// <param name="eventId">Event identifier.</param>
        /// <param name="callback">Callback.</param>
        void FetchEvent(
            DataSource source,
            string eventId,
            Action<ResponseStatus, IEvent> callback);

        /// <summary>
        /// Increment an event by a certain amount.
        /// </summary>
        /// <param name="eventId">Event identifier.</param>
        /// <param name="stepsToIncrement">Steps to increment.</param>
        void IncrementEvent(string eventId, uint stepsToIncrement);
    }
}
