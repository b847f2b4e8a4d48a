using System;
using System.Collections.Generic;
using AndroidBingo.Controls;

namespace AndroidBingo.Collections
{
	/// <summary>
	/// A list for the holding of game components.
	/// </summary>
	/// <typeparam name="T">The object to expect within the <see cref="GameList{T}"/>.</typeparam>
	class GameList<T> : List<T>
	{
		/// <summary>
		/// Occurs when the <see cref="GameList{T}"/> is changed.
		/// </summary>
		public event EventHandler<StateEventArgs> Changed;

		/// <summary>
		/// Occurs when a range of items has been added to the <see cref="GameList{T}"/>.
		/// </summary>
		public event EventHandler<StateEventArgs> ChangedRange;

		#region Adding

		/// <summary>
		/// Adds an item to the <see cref="GameList{T}"/>.
		/// </summary>
		/// <param name="item">The item to be added.</param>
		public new void Add(T item)
		{
			// Handlers run while the lock is still held, so other threads wait until they
			// return.
			lock (this)
			{
				// These members hide the List<T> ones with new, so calls made through a List<T>
				// reference skip the lock and the events.
				base.Add(item);

				// raise the event
				OnChanged(null);
			}
		}
		public void Add(T item, bool isEvent)
		{
			lock (this)
			{
				base.Add(item);

				// raise the event
				if (isEvent)
					OnChanged(null);
			}
		}
		/// <summary>
		/// Adds a range of items to the <see cref="GameList{T}"/>.
		/// </summary>
		/// <param name="items">The items to be added.</param>
		public new void AddRange(IEnumerable<T> items)
		{
			// Each item goes through Add, so Changed fires once per item and ChangedRange
			// never fires; taking the lock again inside works because Monitor is re-entrant on
			// the same thread.
			lock (this)
			{
				// raise the event
				foreach (var i in items)
					Add(i);
			}
		}

		public void AddRange(IEnumerable<T> items, bool isEvent)
		{
			lock (this)
			{
				// One ChangedRange event covers the whole batch, and it is raised even when the
				// batch is empty.
				base.AddRange(items);

				// raise the event
				if (isEvent)
					OnChangedRange(null);
			}
		}

		/// <summary>
		/// Inserts an item to the <see cref="GameList{T}"/>.
		/// </summary>
		/// <param name="index">The zero-based index at which item should be inserted.</param>
		/// <param name="item">The item to be added.</param>
		/// <exception cref="ArgumentOutOfRangeException">index is less than 0. -or- index is greater than <see cref="List{T}.Count"/>.</exception>
		public new void Insert(int index, T item)
		{
			lock (this)
			{
				// Only Insert reports the index; the Add overloads send null event args.
				base.Insert(index, item);

				// raise the event
				OnChanged(new StateEventArgs(index));
			}
		}

		#endregion

		#region Removing

		/// <summary>
		/// Removes an item from the <see cref="GameList{T}"/>.
		/// </summary>
		/// <param name="item">The item to remove.</param>
		/// <remarks>The <see cref="Changed"/> event will not be raised.</remarks>
		public new void Remove(T item)
		{
			lock (this)
			{
				base.Remove(item);
			}
		}

		/// <summary>
		///  Removes all items from the <see cref="GameList{T}"/> that match the conditions defined by the specified predicate.
		/// </summary>
		/// <param name="match">The <see cref="Predicate{T}"/> delegate that defines the conditions of the items to remove.</param>
		public new void RemoveAll(Predicate<T> match)
		{
			lock (this)
			{
				base.RemoveAll(match);
			}
		}

		#endregion

		#region Events

		/// <summary>
		/// Raises the <see cref="Changed"/> event.
		/// </summary>
		/// <param name="e">An <see cref="StateEventArgs"/> that contains the event data.</param>
		protected virtual void OnChanged(StateEventArgs e)
		{
			// Copied first so an unsubscribe between the check and the call cannot leave a null
			// delegate.
			var handler = Changed;

			if (handler != null)
				handler(this, e);
		}

		/// <summary>
		/// Raises the <see cref="ChangedRange"/> event.
		/// </summary>
		/// <param name="e">An <see cref="StateEventArgs"/> that contains the event data.</param>
		protected virtual void OnChangedRange(StateEventArgs e)
		{
			var handler = ChangedRange;

			if (handler != null)
				handler(this, e);
		}

		#endregion
	}
}
