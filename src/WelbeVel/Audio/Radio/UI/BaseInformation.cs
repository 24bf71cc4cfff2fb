/*
 * Holds one info object of type T and pushes its fields into optional UI parts: a name label, a
 * description label and an image. Public setters let code assign those parts at runtime instead of
 * through the inspector. Subclasses call the protected SetName, SetDescription and SetImage from
 * their SetInformation override. Each of those rejects a null value, throws when its part is
 * missing unless _ignoreComponents is set, and otherwise writes only to parts that exist.
 */
using System;
using UnityEngine;

/// <summary>
/// Base class for all information classes.<br />
/// This can be extended with more Information like songTitle, and singer.
/// </summary>
namespace WelbeVel.Audio.Radio.UI {

    public class BaseInformation<T> : MonoBehaviour where T : class {

        /// <summary>
        /// Last value passed to SetInformation; the base class only stores it, and subclasses read
        /// the fields they show from the argument itself.
        /// </summary>
        protected T _info;

        /// <summary>
        /// When true, a missing label or image is skipped silently; when false, the protected
        /// setters throw NullReferenceException for it. It must be set before those setters run.
        /// </summary>
        [Header("Should this give a error when a component is not connected")]
        [SerializeField]
        protected bool _ignoreComponents = false;

        // Name
        [SerializeField]
        [Header("Name Label")]
        protected BaseLabel _nameLabel;

        // Description
        [SerializeField]
        [Header("Description Label")]
        protected BaseLabel _descriptionLabel;

        // Image
        [SerializeField]
        [Header("Image")]
        protected BaseImage _image;

        public virtual void SetNameLabel(BaseLabel label) {

            _nameLabel = label;
        }

        public virtual void SetDescriptionLabel(BaseLabel label) {

            _descriptionLabel = label;
        }

        public virtual void SetImage(BaseImage image) {

            _image = image;
        }

        public virtual void SetInformation(T info) {

            _info = info;
        }

        public virtual void SetIgnoreComponents(bool ignoreComponents) {

            _ignoreComponents = ignoreComponents;
        }

        /// <summary>
        /// The value is checked before the label. With _ignoreComponents true and no label, a
        /// non-null name is accepted and nothing is shown, but a null name still throws.
        /// </summary>
        protected virtual void SetName(string name) {

            if (name == null) {
                throw new ArgumentNullException("It looks like the name you provide as parameter is null.");
            }

            if (!_ignoreComponents && _nameLabel == null) {
                throw new NullReferenceException("It looks like the information name is not set in the inspector");
            }

            if (_nameLabel != null) {

                _nameLabel.SetLabel(name);
            }
        }

        protected virtual void SetDescription(string description) {

            if (description == null) {
                throw new ArgumentNullException("It looks like the description you provide as parameter is null.");
            }

            if (!_ignoreComponents && _descriptionLabel == null) {
                throw new NullReferenceException("It looks like the information description is not set in the inspector");
            }

            if (_descriptionLabel != null) {

                _descriptionLabel.SetLabel(description);
            }
        }

        /// <summary>
        /// Overload of the public SetImage(BaseImage): a Sprite argument picks this one, which
        /// fills the image part, while a BaseImage argument replaces the part itself.
        /// </summary>
        protected virtual void SetImage(Sprite image) {

            if (image == null) {
                throw new ArgumentNullException("It looks like the image you provide as parameter is null.");
            }

            if (!_ignoreComponents && _image == null) {
                throw new NullReferenceException("It looks like the information image is not set in the inspector");
            }

            if (_image != null) {

                _image.SetImage(image);
            }
        }
    }

}
