// Small replacement for Blend's System.Windows.Interactivity.Behavior<T> (not served): a behavior
// attached to one element, set from XAML as i:Interaction.Behavior="{...}" or in code with Attach.
using System.Windows;

namespace System.Windows.Interactivity
{
    public abstract class Behavior<T> : Interaction.IAttachedBehavior where T : DependencyObject
    {
        protected T AssociatedObject { get; private set; }

        public void Attach(DependencyObject dependencyObject)
        {
            AssociatedObject = (T)dependencyObject;
            OnAttached();
        }

        public void Detach()
        {
            OnDetaching();
            AssociatedObject = null;
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }
    }

    public static class Interaction
    {
        public interface IAttachedBehavior
        {
            void Attach(DependencyObject dependencyObject);

            void Detach();
        }

        /// <summary>
        /// A single Behavior attached property holds one behavior per element, whereas Blend's
        /// Interaction keeps a Behaviors collection read with GetBehaviors.
        /// </summary>
        public static readonly DependencyProperty BehaviorProperty = DependencyProperty.RegisterAttached(
            "Behavior", typeof(IAttachedBehavior), typeof(Interaction), new PropertyMetadata(null, OnBehaviorChanged));

        public static IAttachedBehavior GetBehavior(DependencyObject element)
        {
            return (IAttachedBehavior)element.GetValue(BehaviorProperty);
        }

        public static void SetBehavior(DependencyObject element, IAttachedBehavior value)
        {
            element.SetValue(BehaviorProperty, value);
        }

        private static void OnBehaviorChanged(DependencyObject element, DependencyPropertyChangedEventArgs e)
        {
            IAttachedBehavior old = e.OldValue as IAttachedBehavior;
            if (old != null)
                old.Detach();
            IAttachedBehavior behavior = e.NewValue as IAttachedBehavior;
            if (behavior != null)
                behavior.Attach(element);
        }
    }
}
