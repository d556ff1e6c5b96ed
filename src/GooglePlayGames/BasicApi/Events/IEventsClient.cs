using GooglePlayGames.BasicApi.Events;
using System.Collections.Generic;

namespace GooglePlayGames.BasicApi.Events
{
    /// <summary>
    /// The Events client.
    /// </summary>
    public interface IEventsClient
    {
        /// <summary>
        /// Asynchronously retrieves all events.
        /// </summary>
        /// <param name="source">Source.</param>
        /// <param name="callback">Called on completion.</param>
        void FetchAllEvents(DataSource source, System.Action<ResponseStatus, List<IEvent>> callback);

        /// <summary>
        /// Asynchronously retrieves an event.
        /// </summary>
        /// <param name="source">Source.</param>
        /// <param name="eventId">Event identifier.</param>
        /// <param name="callback">Called on completion.</param>
        void FetchEvent(DataSource source,
                        string eventId,
                        System.Action<ResponseStatus, IEvent> callback);

        /// <summary>
        /// Increments the event by 'stepsToIncrement'.
        /// This is a fire-and-forget operation.  No effort is made to make sure that
        /// the event synchronize.  Calling this method does not guarantee that the event, nor
        /// any achievements driven by events will be unlocked (or revealed) immediately.
        /// Typically, events are synchronized with the server when the player logs in
        /// or when the app is brought to the forground on some platforms.
        /// Use of FetchEvent will synchronize the events to the server.
        /// </summary>
        /// <param name="eventId">Event to increment.</param>
        /// <param name="stepsToIncrement">How much to increment the event by.</param>
        void IncrementEvent(string eventId, uint stepsToIncrement);
    }
}
