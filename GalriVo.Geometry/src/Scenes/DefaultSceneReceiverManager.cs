/*
 * Receives scene object data in chunks and writes each chunk into the stream of the matching
 * streamable scene object. The opened streams stay cached in a dictionary keyed by identifier
 * until the scene is unregistered.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GalriVo.Geometry.Extensions;

namespace GalriVo.Geometry.Scenes {
    public class DefaultSceneReceiverManager : BaseSceneManager, ISceneReceiverManager {
        // Members
        private readonly Dictionary<Guid, Stream> streams;

        // Constructor
        public DefaultSceneReceiverManager() : base() {
            this.streams = new Dictionary<Guid, Stream>();
        }

        // Methods
        protected override bool OnUnRegisterScene() {
            // Only forgets the cached streams; nothing here closes or disposes them.
            this.streams.Clear();
            return base.OnUnRegisterScene();
        }
        public void WriteSceneObject(Guid inIdentifier, byte[] inBuffer, int inOffset, int inCount) {
            // The first chunk for an identifier looks up the object and caches its stream; later
            // chunks write straight to that cached stream. An unknown identifier, a non-streamable
            // object, or a null or non-writable stream drops the chunk and caches nothing, so the
            // next chunk repeats the lookup.
            if (!this.streams.ContainsKey(inIdentifier)) {
                IStreamableSceneObject sceneObject = this.initializedScene.GetChildByIdentifier<IStreamableSceneObject>(inIdentifier);
                if (sceneObject == null) {
                    return;
                }
                Stream objectStream = sceneObject.GetStream();
                if (objectStream == null || !objectStream.CanWrite) {
                    return;
                }
                this.streams.Add(inIdentifier, objectStream);
            }
            this.streams[inIdentifier].Write(inBuffer, inOffset, inCount);
        }
    }
}
