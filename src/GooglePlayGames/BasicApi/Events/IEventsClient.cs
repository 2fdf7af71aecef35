using System;
using System.Collections.Generic;

namespace GooglePlayGames.BasicApi.Events
{
    /// <summary>
    /// Interface for interacting with events.
    /// Events track when a player does a certain activity in a game. Events record the cumulative
    /// progress (count) of an activity over all time. Use them to record how often the player
    /// visits a location, encounters an enemy, etc.
    ///
    /// The game defines the events. The developer updates events. The player’s progress is
    /// displayed in the game and in various places across Google including local Twitter-like
    /// feeds within games and in a Google+-wide all-games feed.
    ///
    /// Events can be set to hidden in the Play Games | Events Management UI.
    /// </summary>
    public interface IEventsClient
    {
        /// <summary>
        /// Retrieves all the events for the currently signed-in player.
        /// This method may synchronously return a cached copy of the events if there is a cached
        /// version. Otherwise, a event is cached and returned via the callback. An asynchronous
        /// fetch is dispatched for a each call of this method to load any updates.
        /// </summary>
        /// <param name="source">DataSource.ReadNetworkOnly will enable this method
        /// to fetch all available updates over the network.
        /// DataSource.ReadCacheOrNetwork will enable this method to get call
        /// the callback with the very first version of all cached events immediately,
        /// and only after all network results have been checked.
        /// Possibility of calling fetch methods multiple times.</param>
        /// <param name="callback">Method to invoke when the event data is available.
        /// If there is no cached version and a network version has not completed,
        /// the callback will be passed null.</param>
        void FetchAllEvents(DataSource source,
            Action<ResponseStatus, List<IEvent>> callback);

        /// <summary>
        /// Retrieves the event with the given identifier for the currently signed-in player.
        /// This method may synchronously return a cached copy of the event if there is a cached
        /// version. Otherwise, a event is cached and returned via the callback. An asynchronous
        /// fetch is dispatched for a each call of this method to load any updates.
        /// </summary>
        /// <param name="source">DataSource.ReadNetworkOnly will enable this method
        /// to fetch all available updates over the network.
        /// DataSource.ReadCacheOrNetwork will enable this method to get call
        /// the callback with the very first version of the cached event immediately,
        /// and only after all network results have been checked.
        /// Possibility of calling fetch methods multiple times.</param>
        /// <param name="eventId">Identifier of the event to retrieve.</param>
        /// <param name="callback">Method to invoke when the event data is available.
        /// If there is no cached version and a network version has not completed,
        /// the callback will be passed null.</param>
        void FetchEvent(DataSource source, string eventId,
            Action<ResponseStatus, IEvent> callback);

        /// <summary>
        /// Increments the specified event by the specified number of steps for the
        /// currently signed in player.
        /// </summary>
        /// <param name="eventId">Identifier of the event to increment.</param>
        /// <param name="stepsToIncrement">The number of steps to increment.</param>
        void IncrementEvent(string eventId, uint stepsToIncrement);
    }
}
