/*
 * Builds an OpenGL program from path.vert and path.frag. Each file is compiled into a shader, and
 * both shaders are linked into the program. A failed compile or link prints the GL log, sets that
 * handle to 0 and clears Valid without throwing. Only failure to create a shader or program object
 * throws. Callers should check Valid, then wrap drawing in bind and unbind, and call delete to
 * free all three GL objects.
 */
using System;
using CSGL12;
using System.IO;
using System.Text;

namespace FlowMarkt
{
    class Shader
    {
        private GL gl;
        private bool valid;

        public bool Valid
        {
            get { return valid; }
        }

        private int vertexShader;
        private int fragmentShader;
        private int program;

        public Shader(string path, GL gl)
        {
            this.valid = true;
            this.gl = gl;
            this.vertexShader = 0;
            this.fragmentShader = 0;
            this.program = 0;
            // StreamReader throws if either file is missing. The .frag file is read only after the
            // vertex shader has compiled.
            StreamReader sr = new StreamReader(path + ".vert");
            string[] source = new string[1];
            source[0] = sr.ReadToEnd();
            sr.Close();
            this.vertexShader = compile(GL.GL_VERTEX_SHADER, source);
            Renderlogic.getError(gl);

            sr = new StreamReader(path + ".frag");
            source = new string[1];
            source[0] = sr.ReadToEnd();
            sr.Close();
           
            this.fragmentShader = compile(GL.GL_FRAGMENT_SHADER, source);

            // Linking attaches whatever handles compile returned. A failed compile leaves its
            // handle at 0 and Valid false.
            link();

            Console.WriteLine("Shader created: " + path);

        }

        /// <summary>
        /// OpenGL silently ignores the name 0, so handles cleared by failed steps can be passed
        /// here.
        /// </summary>
        public void delete()
        {
            this.gl.glDeleteShader(vertexShader);
            this.gl.glDeleteShader(fragmentShader);
            this.gl.glDeleteProgram(program);
        }
        
        public void bind()
        {
            this.gl.glUseProgram(program);	
        }

        public void unbind()
        {
            // Program 0 turns off programmable shading.
            this.gl.glUseProgram(0);	
        }

        /// <summary>
        /// Returns -1 when the name is not an active attribute of the linked program.
        /// </summary>
        public int getAttributeLocation(String name)
        {
            return this.gl.glGetAttribLocation(program, name);
        }

        public int getUniformLocation(String name)
        {
            return this.gl.glGetUniformLocation(program, name);
        }
        
        private int compile(int type, string[] line)
        {            
            int handle = this.gl.glCreateShader(type);
                      
            if (handle == 0)
                throw new Exception("Couldn't create shader");
            // The whole file goes in as one string. The null lengths argument makes GL read each
            // string up to its terminating null.
            this.gl.glShaderSourceARB(handle, 1, line, null);
            this.gl.glCompileShader(handle);

            int[] check = new int[1];
            this.gl.glGetShaderiv(handle, GL.GL_COMPILE_STATUS, check);
            // GL_TRUE is 1, so any other status counts as failure. The log is read before the
            // delete, which discards it.
            if (check[0] != 1)
            {
                getLog(handle);
                this.gl.glDeleteShader(handle);
                handle = 0;
                Console.WriteLine("Shader compilation failed");
                valid = false;
            }

            Renderlogic.getError(gl);
            return handle;
        }

        private void link()
        {
            this.program = this.gl.glCreateProgram();

            if (program == 0)
                throw new Exception("Program creation failed");

            this.gl.glAttachShader(program, vertexShader);
            this.gl.glAttachShader(program, fragmentShader);
            this.gl.glLinkProgram(program);

            int[] success = new int[1];
            this.gl.glGetProgramiv(program, GL.GL_LINK_STATUS, success);
            if (success[0] != 1)
            {
                getLog(program);
                this.gl.glDeleteProgram(program);
                program = 0;
                Console.WriteLine("Program linking failed");
                valid = false;
            }
            Renderlogic.getError(gl);
        }

        private void getLog(int handle)
        {
            // Logs longer than 8048 characters are cut off. length receives the number of
            // characters written, and 0 means an empty log.
            StringBuilder logBuffer = new StringBuilder(8048);

            int length = 0;
            // OpenGL shaders and programs share one name space, so a shader handle never equals
            // the stored program handle.
            if (handle == program) //link passes the program, compile a shader
                this.gl.glGetProgramInfoLog(handle, 8048, ref length, logBuffer);
            else
                this.gl.glGetShaderInfoLog(handle, 8048, ref length, logBuffer);

            if (length > 0)
                Console.Write(logBuffer);
        }
    }
}
