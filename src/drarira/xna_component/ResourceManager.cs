/*
 * Loads every XNB directly inside the given Content subfolders through contentMainManager.
 * Textures and models are cached by bare file name so they can be fetched by name later.
 * contentMainManager must be assigned before readContent: listContent reads its RootDirectory, and
 * every load goes through it. The getters throw KeyNotFoundException for names that were never
 * loaded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace drarira.xna_component
{
    /// <summary>
    /// Content/ の XNB をファイル名(拡張子なし)で引くリソース管理
    /// </summary>
    public class ResourceManager
    {
        public enum Div
        {
            MAIN
        }

        private static ResourceManager instance = new ResourceManager();

        public ContentManager contentMainManager;

        private Dictionary<string, Texture2D> textureList = new Dictionary<string, Texture2D>();
        private Dictionary<string, Model> modelList = new Dictionary<string, Model>();

        public static ResourceManager getInstance()
        {
            return instance;
        }

        /// <summary>
        /// フォルダ内の XNB を全部読む（テクスチャ: texDir, animeDir　モデル: modelDir）
        /// </summary>
        public void readContent(string texDir, string animeDir, string modelDir, Div div)
        {
            // Div は MAIN のみ
            foreach (string name in listContent(texDir).Concat(listContent(animeDir)))
            {
                // Keys drop the folder, so a same-named file in animeDir overwrites the texDir
                // one. Calling readContent again replaces entries instead of throwing.
                textureList[Path.GetFileName(name)] = contentMainManager.Load<Texture2D>(name);
            }
            foreach (string name in listContent(modelDir))
            {
                modelList[Path.GetFileName(name)] = contentMainManager.Load<Model>(name);
            }
        }

        /// <summary>
        /// dir 直下の XNB のアセット名（ないフォルダは空）
        /// </summary>
        private List<string> listContent(string dir)
        {
            List<string> list = new List<string>();
            // Resolved against the application base directory, not the working directory: dir
            // "tex" under root "Content" is looked for in <base>/Content/tex.
            string path = Path.Combine(AppContext.BaseDirectory, contentMainManager.RootDirectory, dir);
            if (Directory.Exists(path))
            {
                foreach (string file in Directory.GetFiles(path, "*.xnb"))
                {
                    // The asset name stays relative to the content root and loses its extension,
                    // the form Load takes: Content/tex/foo.xnb becomes "tex/foo".
                    list.Add(Path.Combine(dir, Path.GetFileNameWithoutExtension(file)));
                }
            }
            return list;
        }

        public Texture2D getTexture(string name)
        {
            Texture2D texture;
            if (!textureList.TryGetValue(name, out texture))
            {
                throw new KeyNotFoundException("texture not found: " + name);
            }
            return texture;
        }

        public Model getModel(string name)
        {
            Model model;
            if (!modelList.TryGetValue(name, out model))
            {
                throw new KeyNotFoundException("model not found: " + name);
            }
            return model;
        }
    }
}
